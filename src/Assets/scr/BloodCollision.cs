using UnityEngine;

// Marks the blood effect objects of a body part; cutting_part turns them on when the part is cut
public class BloodCollision : MonoBehaviour {
}
