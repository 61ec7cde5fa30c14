using UnityEngine;

namespace ZENVOVIK
{
    public static class RandomPointOnNavMesh
    {
        /// <summary>
        /// Tries up to 30 random points within range of center on the x/z plane; true with the first
        /// one that lies on the NavMesh, else false with Vector3.zero.
        /// </summary>
        public static bool RandomPoint(Vector3 center, float range, out Vector3 result)
        {
            for (int i = 0; i < 30; i++)
            {
                Vector2 offset = Random.insideUnitCircle * range;
                NavMeshHit hit;
                if (NavMesh.SamplePosition(center + new Vector3(offset.x, 0, offset.y), out hit, 1.0f, NavMesh.AllAreas))
                {
                    result = hit.position;
                    return true;
                }
            }

            result = Vector3.zero;
            return false;
        }
    }
}
