using UnityEngine;

// Метка крови части тела
public class BloodCollision : MonoBehaviour {
}
