using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class RayGun : MonoBehaviour {
	public Material lineMaterial;

	private Vector2 mouse;
	private RaycastHit hit;
	private LineRenderer line;
	private float range = 100f;

	// Use this for initialization
	void Start () {
		line = GetComponent<LineRenderer>();
		line.SetVertexCount(2);
		line.renderer.material = lineMaterial;
		line.SetWidth(0.1f, 0.25f);
	}
	
	// Update is called once per frame
	void Update () {
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// While held, the line is updated only when the pointer ray hits something within 100
		// units, else it keeps its last state. Released, it hides.
		if(!Input.GetMouseButton(0) || Physics.Raycast(ray, out hit, range)) {
			if (Input.GetMouseButton(0)) {
				line.enabled = true;
				line.SetPosition(0, transform.position);
				// Ends the line one unit off the hit surface, along its normal.
				line.SetPosition(1, hit.point + hit.normal);
			} else {
				line.enabled = false;
			}
		}
	}
}
