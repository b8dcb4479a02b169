using UnityEngine;

public class Tools_modele : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	// on recupere un parent d'un objet correspondant au component passé en parametre
	public static Transform findInParents_Component(Transform trans, string component_type) 
	{
		while (trans.parent != null) {
			if (trans.parent.GetComponent (System.Type.GetType(component_type)) != null){
				return trans.parent;}
			trans = trans.parent; }
		return null;
	}
	
	// on recupere un parent d'un objet qui comporte tel suite de caracteres dans le nom
	public static Transform findInParents_ContainInName(Transform trans, string containsinname) 
	{
		while (trans.parent != null) {
			if (trans.parent.gameObject.name.Contains(containsinname)) {
				return trans.parent;}
			trans = trans.parent; }
		return null;
	}

	// on recupere un parent d'un objet qui comporte tel suite de caracteres dans le tag
	public static Transform findInParents_ContainInTag(Transform trans, string containtag) 
	{
		while (trans.parent != null) {
			if (trans.parent.gameObject.tag.Contains(containtag)) {
				return trans.parent;}
			trans = trans.parent; }
		return null;
	}

	// on recupere une liste de tags, et on recupere le premier objet trouvé dont le tag correpond a une des chaines de la liste de tags
	public static GameObject findInParents_ContainInTags(GameObject objet, string[] containtags)
	{
		for (Transform trans = objet.transform; trans.parent != null; trans = trans.parent) 
		{
			foreach(string ctag in containtags)
			{
				if (trans.parent.gameObject.tag.Contains(ctag)) 
				{
					return trans.parent.gameObject;
				}
			}
		}
		
		return null;
	}

	// on recupere un parent d'un objet dont le tag correspond a celui passé en parametre
	public static GameObject FindInParentsWithTag(GameObject gameObject, string tag)
	{
		Transform myTransform;
		for(myTransform = gameObject.transform.parent ; myTransform != null ; myTransform = myTransform.parent)
		{
			if(myTransform.gameObject.tag.Equals(tag)) {return myTransform.gameObject;}
			
		}
		return null;
	}

	
	// on recherche parmi tous les enfants d'un parent (et le parent lui-meme) le premier dont le tag contient une des chaines
	public static GameObject findInChilds_ContainInTags(GameObject parent, string[] containtags)
	{
		
		Transform[] AllChildren = parent.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform aChild in AllChildren)
		{

			foreach(string ctag in containtags)
			{
				if (aChild.gameObject.tag.Contains(ctag)) 
				{
					return aChild.gameObject;
				}
			}
		}
		
		return null;
	}

	//Find a direct child by tag and return the game object
	public static GameObject FindGameObjectInChildWithTag(GameObject parent, string tag) {
		Transform t = parent.transform;
		 
		for(int i = 0; i < t.childCount; i++) {
			if(t.GetChild(i).gameObject.tag == tag) {
				return t.GetChild(i).gameObject;
			}
		}
		 
		return null;
	}
	
	
	// recherche d'un objet par son nom parmi enfants
	public static GameObject FindInChildren(GameObject gameObject, string name)
	{
		Transform[] AllChildren = gameObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform aChild in AllChildren)
		{
			if( aChild.name == name)
			{
				return aChild.gameObject;
			}
		}
		
		return null;
	}

	
	// recherche d'un objet par son component parmi enfants
	public static GameObject FindInChildrenComponent(GameObject gameObject, string component_type)
	{
		Transform[] AllChildren = gameObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform aChild in AllChildren)
		{
			if(aChild.GetComponent (System.Type.GetType(component_type)) != null)
			{
				return aChild.gameObject;
			}
		}
		
		return null;
	}
	
	// recherche d'un objet par son tag parmi enfants
	public static GameObject FindInChildrenwithTag(GameObject gameObject, string tag)
	{
		Transform[] AllChildren = gameObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform aChild in AllChildren)
		{
			if(aChild.gameObject.tag.Equals(tag))
			{
				return aChild.gameObject;
			}
		}
		
		return null;
	}

	// recherche d'un objet par son tag parmi enfants seulement direct pas les enfants d'enfants
	public static GameObject FindInDirectChildrenwithTag(GameObject gameObject, string tag)
	{
		Transform[] AllChildren = gameObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform aChild in AllChildren)
		{
			if( (aChild.gameObject.tag.Equals(tag)) && (aChild.parent == gameObject.transform) )
			{
				return aChild.gameObject;
			}
		}
		
		return null;
	}
	
	// recherche d'un objet par ses tags parmi enfants
	public static GameObject FindInChildrenwithTags(GameObject gameObject, string[] tags)
	{
		Transform[] AllChildren = gameObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform aChild in AllChildren)
		{
			foreach(string tag in tags)
			{
				if(aChild.gameObject.tag.Equals(tag))
				{
					return aChild.gameObject;
				}
			}
		}
		
		return null;
	}



	// recherche d'un objet qui englobe tel suite de caracteres parmi enfants
	public static GameObject FindInChildren_contains(GameObject gameObject, string name)
	{
		Transform[] AllChildren = gameObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform aChild in AllChildren)
		{
			if(aChild.name.Contains(name))
			{
				return aChild.gameObject;
			}
		}

		return null;
	}
	
	
	
}
