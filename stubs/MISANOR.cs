// Small replacement for the outside car kit's MISANOR parts that this project calls, written from
// its callers: containers, the car and the manager that knows the car being driven.
using UnityEngine;

namespace MISANOR
{
    public static class BasicFunctions
    {
        /// <summary>The object of that name, made as a root object if there is none.</summary>
        public static GameObject CreateContainerIfNotExists(string name) => GameObject.Find(name) ?? new GameObject(name);
    }
}

namespace MISANOR.OneClickCarCreator
{
    public class CarController : MonoBehaviour { }

    public static class BasicFunctions
    {
        /// <summary>The CarController on this transform or its nearest parent, else null.</summary>
        public static CarController GetParentCarController(Transform transform)
        {
            for (Transform t = transform; t; t = t.parent)
            {
                CarController car = t.GetComponent<CarController>();
                if (car) return car;
            }
            return null;
        }
    }
}

namespace MISANOR.CarManagerExtended
{
    using MISANOR.OneClickCarCreator;

    public class CarManagerExtended : MonoBehaviour
    {
        public static CarManagerExtended CAR_MANAGER_EXTENDED;

        /// <summary>The car being driven, set as the inspector would.</summary>
        public CarController actualCarController;

        private void Awake() => CAR_MANAGER_EXTENDED = this;

        public CarController GetActualCarController() => actualCarController;
    }
}
