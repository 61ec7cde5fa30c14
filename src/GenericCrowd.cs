using MISANOR;
using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Base of the crowd members: walks its NavMeshAgent between the generator's spawn points with
    /// the speed and clip that the subclass gives each state, and runs from, or is hit by, a car.
    /// </summary>
    public abstract class GenericCrowd : MonoBehaviour
    {
        public enum CrowdType { people, animal }
        public enum State { idle, walk, run, runScared, falseRadgoll }

        #region PUBLIC ATRIBUTES

        public CrowdType crowdType;
        public State state = State.walk;
        /// <summary>
        /// Set when a car hits this member; the generator's sweep then keeps it off.
        /// </summary>
        public bool disableForever = false;

        #endregion

        #region PROTECTED ATRIBUTES

        protected float agentSpeed;
        protected string actualAnimationName;
        protected float scaredCounter;

        private NavMeshAgent navMeshAgent;
        private Animation crowdAnimation;

        #endregion

        #region MONO

        protected void Start()
        {
            navMeshAgent = this.GetComponent<NavMeshAgent>();
            crowdAnimation = this.GetComponent<Animation>();
        }

        protected void Update()
        {
            scaredCounter -= Time.deltaTime;

            CatchAnimationsAndPlayerSpeed();
            navMeshAgent.speed = agentSpeed;
            crowdAnimation.CrossFade(actualAnimationName);

            // Once it has arrived, a moving member heads for another spawn point.
            if (agentSpeed > 0 && navMeshAgent.remainingDistance < 1)
            {
                navMeshAgent.SetDestination(CrowdGenerator.CROWD_GENERATOR.GetRandomPosition());
            }
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// A car within 2 units hits the member and leaves blood; a car farther off scares it away
        /// for 5 seconds. A member already lying on the ground ignores cars.
        /// </summary>
        public void ThereIsACarNear(MISANOR.OneClickCarCreator.CarController carController)
        {
            if (state == State.falseRadgoll)
            {
                return;
            }

            Vector3 carPosition = carController.transform.position;

            if (Vector3.Distance(this.transform.position, carPosition) <= 2)
            {
                state = State.falseRadgoll;
                CrowdGenerator.CROWD_GENERATOR.ShowNewBlood(this.transform.position);
                disableForever = true;
            }
            else
            {
                state = State.runScared;
                scaredCounter = 5.0f;
                navMeshAgent.SetDestination(this.transform.position + 10 * (this.transform.position - carPosition).normalized);
            }
        }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Sets agentSpeed and actualAnimationName for the current state.
        /// </summary>
        protected abstract void CatchAnimationsAndPlayerSpeed();

        #endregion
    }
}
