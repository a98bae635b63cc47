using UnityEngine;

// Метка предметов Draw Rider 2 Plus
public class DR2Plus : MonoBehaviour {
}
