// Stand-in for Cinemachine's CinemachineVirtualCamera and CinemachineCameraOffset (Cinemachine package, not rebuilt):
// they keep the targets and offset that the scripts set; the camera is not driven.
using UnityEngine;

namespace Cinemachine {
	public class CinemachineVirtualCamera : MonoBehaviour {
		public Transform Follow { get; set; }
		public Transform LookAt { get; set; }
	}

	public class CinemachineCameraOffset : MonoBehaviour {
		public Vector3 m_Offset = Vector3.zero;
	}
}
