/*
 * Turns mouse input into camera moves and interactions. A left click casts a ray from the cursor,
 * or from the camera's centre when the cursor is hidden; a hit wire goes to MorseCode, and the hit
 * tag picks a camera view in TagActions. Holding the button steers PS across the PigeonPaper, and
 * a right click backs out.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CameraMovement))]
public class MouseInput : MonoBehaviour {

	/// <summary>
	/// True while the cursor is locked and invisible; rays then come from the screen centre and
	/// Back is ignored.
	/// </summary>
	private bool isHidden;
	public Image defaultCursor, handCursor;

	public PigeonScript PS;

	public void ToggleMouseVisibility(bool val)
	{
		isHidden = val;
		if (isHidden) {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		} else {
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
	}

	void TagActions(string s)
	{
		switch(s)
		{
		case "PigeonPaper":
			ToggleMouseVisibility(false);
			// Disabling the collider lets later raycasts pass through this object until Back
			// enables it again.
			GameObject.FindGameObjectWithTag(s).GetComponent<Collider>().enabled = false;
			GetComponent<CameraMovement>().CameraMove(4);
			break;
		case "Map":
			ToggleMouseVisibility(false);
			GameObject.FindGameObjectWithTag(s).GetComponent<Collider>().enabled = false;
			GetComponent<CameraMovement>().CameraMove(2);
			break;	
		case "Window":
			ToggleMouseVisibility(true);
			GetComponent<CameraMovement>().CameraMove(0);
			break;
		case "Back":
			// Only acts while the cursor is shown, the state that Map and PigeonPaper leave it in.
			if (!isHidden) {
				ToggleMouseVisibility(true);
				GameObject.FindGameObjectWithTag("Map").GetComponent<Collider>().enabled = true;
				GameObject.FindGameObjectWithTag("PigeonPaper").GetComponent<Collider>().enabled = true;
				GetComponent<CameraMovement>().CameraMove(0);
			}
			break;
		}
	}

	void Start()
	{
		ToggleMouseVisibility(true);
	}

	 void Update() 
	 {
		if(Input.GetMouseButtonDown(1)) //Back Out Command
			TagActions("Back");
		
		RaycastHit hit;
		Ray ray;
		if(Input.GetMouseButtonDown(0))
		{
			Debug.Log("Clicked!");
			if (!isHidden) {					
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			else
			{
				ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
			}
			if(Physics.Raycast(ray, out hit))
			{
				GameManager.Wire w;
				if(GameManager.inst.g.wireObjects.TryGetValue(hit.collider.gameObject, out w))
				{
					FindObjectOfType<MorseCode>().w = w;
					GetComponent<CameraMovement>().CameraMove(1);
				}
				Debug.DrawRay(ray.origin, ray.direction, Color.red);
				Debug.Log ("Ouchie");
				// Runs after the wire check, so if a hit wire's tag is also handled here, this
				// camera move comes last.
				TagActions(hit.collider.tag);
			}
		}

		if(Input.GetMouseButton(0))
		{
			Debug.Log("Clicked!");
			if (!isHidden) {					
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			else
			{
				ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
			}
			if(Physics.Raycast(ray, out hit))
			{
				if(hit.collider.tag == "PigeonPaper" && PS.IsEnabled)
				{	
					PS.Position = hit.point;
				}
				else
				{
					// A ray that hits nothing leaves Position unchanged.
					PS.Position = new Vector3(-1000,-1000,-1000);
				}
			}
		}
	}
}
