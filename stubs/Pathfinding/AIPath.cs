// Stand-in for the outside pathfinding package's AIPath: no path search, no obstacles. While
// canMove is set it walks its object straight toward target by speed units a second.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public bool canMove = true;
        public float speed = 2;
        public Transform target;

        void Update()
        {
            if (!canMove || !target) return;
            Vector3 gap = target.position - transform.position;
            float step = speed * Time.deltaTime;
            transform.position += gap.magnitude <= step ? gap : gap.normalized * step;
        }
    }
}
