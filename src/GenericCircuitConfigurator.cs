/*
 * On Awake, loads the scene at build index 7 additively, on top of the scene already loaded.
 */
using UnityEngine;
using DATG.OneClickCarCreator;

namespace ZENVOVIK {
    public class GenericCircuitConfigurator : MonoBehaviour {


        public int lapNumber=3;

        // Use this for initialization

        void Awake()
        {
            Debug.Log("Load NavMesh");
            Application.LoadLevelAdditive(7);
        }
    }
}
