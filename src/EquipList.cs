/*
 * Holds two assignable materials; Start, Update and SelectEquip have empty bodies.
 */
using UnityEngine;
using DG.Tweening;

public class EquipList : MonoBehaviour {

	public Material manMaterial;		//材质
	public Material womanMaterial;		//材质

	void Start () {
		
	}
	void Update () {
		
	}


	public void SelectEquip(int equipIndex)
	{
	}
}
