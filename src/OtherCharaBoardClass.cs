/*
 * Holds the UI references for one row of the character ranking list; OtherCharaManager fills in
 * all its fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherCharaBoardClass : MonoBehaviour
{
	public OtherCharaManager ocm;
	public int id;
	public Text names;
	public Text rank;
	public Text rui;
	public Text att;
	public Text desc;
	public Image chara;
	
	void Start ()
	{
	}

	void Update ()
	{
	}
}
