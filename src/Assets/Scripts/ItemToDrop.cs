/*
 * Serializable record pairing a category string with an array of sound strings.
 */
using UnityEngine;
using System;

[System.Serializable]  
public class ItemToDrop  
{  
	public string category;
	public string[] sound;

	public ItemToDrop()  
	{  
		
	}  
}  
