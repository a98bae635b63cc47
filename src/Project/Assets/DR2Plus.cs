using UnityEngine;

// Marks the customisation buttons of items that only Draw Rider 2 Plus has (Customize)
public class DR2Plus : MonoBehaviour {
}
