/*
 * Trigger relay on a child of a crowd member: when a collider enters, it looks for a car
 * controller in that collider's hierarchy and, if one is found, tells the parent's GenericCrowd
 * that a car is near.
 */
using MISANOR;
using UnityEngine;

namespace ZENVOVIK
{
    public class CarDetectorForCrowd : MonoBehaviour
    {
        #region PRIVATE ATTRIBUTES

        private GenericCrowd genericCrowd;

        #endregion

        #region MONO

        private void Start()
        {
            // The parent must carry a GenericCrowd; without it, every trigger is ignored.
            genericCrowd = this.transform.parent.gameObject.GetComponent<GenericCrowd>();
        }

        private void OnTriggerEnter(Collider col)
        {
            if (genericCrowd)
            {
                //1 - Get CarController component from colliding object
                MISANOR.OneClickCarCreator.CarController carController = MISANOR.OneClickCarCreator.BasicFunctions.GetParentCarController(col.transform);

                if (carController)
                {
                    genericCrowd.ThereIsACarNear(carController);
                }
            }
        }

        #endregion

    }
}
