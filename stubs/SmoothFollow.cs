// Stand-in for Standard Assets' SmoothFollow: the camera stays behind and above its target.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10, height = 5;

        private void LateUpdate()
        {
            if (!target) return;
            transform.position = target.position - target.forward * distance + new Vector3(0, height, 0);
            transform.rotation = target.rotation;
        }
    }
}
