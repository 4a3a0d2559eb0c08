using UnityEngine;

/// <summary>
/// Writes PropertyAmount every frame so editor or animation changes show at once. Needs a Renderer
/// on this object, and MaterialIndex must lie within its materials array.
/// </summary>
public class SetMaterialFloat : MonoBehaviour {
	//This is the name of the material property that you will set with this code
	public string PropertyName;
	// This indicates which of the object's materials you wish to affect.
	//This is if the object ahs mroe than one material
	public int MaterialIndex; 
	// This is the value that you will send to the material's property with a name of PropertyName
	public float PropertyAmount;
	
	//the renderer component of the object
	private Renderer rend;

	// Use this for initialization
	void Start () {
		//Get the Renderer component from the GameObject
		rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		//Check that PropertyName does not equal null
		if (PropertyName != null) {
			//modifying the material of the GameObject with a float property
			rend.materials[MaterialIndex].SetFloat(PropertyName, PropertyAmount);
		}
	}
}
