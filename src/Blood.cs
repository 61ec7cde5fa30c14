using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// A pooled blood effect that CrowdGenerator places and shows where a car hits a member.
    /// </summary>
    public class Blood : MonoBehaviour
    {
        public void Show()
        {
            this.gameObject.SetActive(true);
        }
    }
}
