/*
 * Spawns crowd members and blood effects around a city point and keeps only nearby members active.
 * Start scatters prefabs on random NavMesh points around PedestrianLimit_3, records those points
 * for GetRandomPosition, and fills a pool of nine inactive blood objects. Update checks the whole
 * static crowdList against the current car once, then rechecks one batch of 20 every 0.1 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MISANOR;
using MISANOR.CarManagerExtended;

namespace ZENVOVIK
{
    public class CrowdGenerator : MonoBehaviour
    {
        #region SINGLETON

        public static CrowdGenerator CROWD_GENERATOR = null;

        #endregion

        #region PUBLIC ATRIBUTES

        public List<GameObject> crowdPrefabList = new List<GameObject>();
        /// <summary>
        /// Static, so it outlives this instance; spawned clones and self-registering crowd members
        /// share it.
        /// </summary>
        public static List<GameObject> crowdList = new List<GameObject>();

        public Transform PedestrianLimit_1;
        public Transform PedestrianLimit_2;
        public Transform PedestrianLimit_3;

        public GameObject BloodPrefab;

        #endregion

        #region PRIVATE ATRIBUTES

        List<Vector3> crowdPositionList = new List<Vector3>();
        private GameObject crowdContainer;
        
        //PEDESTRIAN OPTIMIZATION

        float cityRadious = 600;
        /// <summary>
        /// Counts spawn attempts, not spawned members: an attempt that finds no NavMesh point is
        /// skipped.
        /// </summary>
        float pedestriansNumber = 1000;
        float pedestriansDistance = 200;

        private int actualPedestrianCheck = 0;
        /// <summary>
        /// Batch size for the rolling check: each check covers indices from
        /// actualPedestrianCheck*20 up to, but not including, (actualPedestrianCheck+1)*20.
        /// </summary>
        private int jumpBetweenPedestrianChecks = 20;
        private float timeBetweenPedestrianChecks;
        private bool firstTime = true;

        #endregion

        #region BLOOD

        List<GameObject> bloodList = new List<GameObject>();
        private int bloodIndex;

        #endregion 

        #region MONO
        void Start()
        {
            CROWD_GENERATOR = this;

            // Spawning and the blood pool are set up only when PedestrianLimit_3 is assigned;
            // otherwise both lists stay empty.
            if (PedestrianLimit_3)
            {
                //2 - find a container or create one
                crowdContainer = BasicFunctions.CreateContainerIfNotExists("_CROWD");

                for (int i = 0; i < pedestriansNumber; i++)
                {
                    //nos genera una posicion RANDOM DENTRO DEL LIMITE CIRCUNFERENCIA
                    Vector3 cityPosition = Vector3.zero;

                    if (RandomPointOnNavMesh.RandomPoint(this.PedestrianLimit_3.position, cityRadious, out cityPosition))
                    {
                        CreateScatteredClon(crowdPrefabList[UnityEngine.Random.Range(0, crowdPrefabList.Count)], cityPosition, Vector3.up);

                        crowdPositionList.Add (cityPosition);
                    }
                }

                #region CREATE BLOOD/MEAT
                GameObject precontainer = BasicFunctions.CreateContainerIfNotExists("_MEAT_AND_BLOOD");
                // Nine blood objects are created inactive just below this object, to be reused in
                // turn by ShowNewBlood.
                for (int i = 0; i < 9; i++)
                {
                    GameObject blood = (GameObject)Instantiate(BloodPrefab);
                    blood.transform.position = this.transform.position - 0.5f * Vector3.up;
                    blood.transform.parent = precontainer.transform;
                    blood.SetActive(false);
                    bloodList.Add(blood);
                }
                #endregion
            }
        }

        void OnDestroy()
        {
            // crowdList is static, so it is emptied here to drop references to destroyed objects
            // before the next scene.
            crowdList.Clear();
        }
        #endregion

        #region PUBLIC METHODS
        
        public Vector3 GetRandomPosition() 
        {
            // Returns one of the recorded spawn points, or Vector3.zero when no spawn succeeded.
            if (crowdPositionList.Count > 0)
            {
                return crowdPositionList[UnityEngine.Random.Range(0, crowdPositionList.Count)];
            }
            else
            {
                return Vector3.zero;
            }            
        }
        #endregion

        #region PRIVATE METHODS

        void CreateScatteredClon(GameObject gameObjectToScatter, Vector3 position, Vector3 normal)
        {
            GameObject newGameObject = (GameObject)Instantiate(gameObjectToScatter);
            NavMeshAgent thisNavMeshAgent = newGameObject.GetComponent<NavMeshAgent>();

            // The agent is disabled while the clone is moved and re-enabled afterwards, so it
            // attaches to the NavMesh at the new position rather than where it was instantiated.
            thisNavMeshAgent.enabled = false;                     
             
            newGameObject.transform.position = position;
            newGameObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
            newGameObject.name = gameObjectToScatter.name;
            newGameObject.transform.parent = crowdContainer.transform;

            thisNavMeshAgent.enabled = true;

            //3 - Add to crowd List
            crowdList.Add(newGameObject);
        }

        public void ShowNewBlood(Vector3 position)
        {
            // Ring buffer over the blood pool: with nine objects, the tenth call reuses the first,
            // which is moved and shown again.
            bloodList[bloodIndex].transform.position = position;
            bloodList[bloodIndex].GetComponent<Blood>().Show();
            bloodIndex++;
            if (bloodIndex >= bloodList.Count)
            {
                bloodIndex = 0;
            }
        }
        #endregion

        #region OPTIMIZATION AREA        

        void Update()
        {
            // On the first frame, every entry is set active or inactive by its distance to the
            // current car, without looking at disableForever.
            if (firstTime)
            {
                firstTime = false;
                //MODO BRUTAL PARA EQUILIBRAR TODOS LOS PEATONES A X DISTANCIO, solo en el primer frame               
                for (int i = 0; i < crowdList.Count; i++)
                {
                    crowdList[i].gameObject.SetActive(Vector3.Distance(crowdList[i].transform.position, CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().transform.position) < pedestriansDistance);
                }

                Debug.Log("crowdList: " + crowdList.Count);
            }
            else
            {
                if (this.timeBetweenPedestrianChecks <= 0.0f)
                {
                    this.timeBetweenPedestrianChecks = 0.1f;

                    for (int i = this.actualPedestrianCheck * jumpBetweenPedestrianChecks; i < (this.actualPedestrianCheck+1)* jumpBetweenPedestrianChecks; i++)
                    {
                        if (i < crowdList.Count)
                        {
                            // Members flagged disableForever stay inactive whatever their
                            // distance.
                            crowdList[i].gameObject.SetActive(crowdList[i].GetComponent<GenericCrowd>().disableForever == false && Vector3.Distance(crowdList[i].transform.position, CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().transform.position) < pedestriansDistance);
                        }
                    }

                    this.actualPedestrianCheck++;

                    // With 50 members, the batches cover 0-19, 20-39 and 40-49; after the third,
                    // actualPedestrianCheck is 3, and 60 > 50 resets it to 0.
                    if (this.actualPedestrianCheck * jumpBetweenPedestrianChecks > crowdList.Count)
                    {
                        this.actualPedestrianCheck = 0;
                    }
                }

                // The timer starts at 0 and is not decremented on the first frame, so the first
                // batch runs on the second frame.
                this.timeBetweenPedestrianChecks -= Time.deltaTime;
            }
        }

        #endregion
    }
}
