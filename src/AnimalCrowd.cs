/*
 * Animal variant of GenericCrowd: on Awake it marks itself as the animal crowd type and registers
 * its GameObject in the shared CrowdGenerator.crowdList. Its override maps each movement state to
 * an agent speed and an animation clip name.
 */
using MISANOR;
using UnityEngine;

namespace ZENVOVIK
{
    public class AnimalCrowd : GenericCrowd
    {
        #region MONO

        private void Awake()
        {
            this.crowdType = GenericCrowd.CrowdType.animal;            
            CrowdGenerator.crowdList.Add(this.gameObject);
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Sets agentSpeed and actualAnimationName from the current state; a state not listed here
        /// leaves both values as they were.
        /// </summary>
        protected override void CatchAnimationsAndPlayerSpeed()
        {
            switch (state)
            {
                case GenericCrowd.State.idle:
                    agentSpeed = 0.0f;
                    actualAnimationName = "idle1";                    
                    break;
                case GenericCrowd.State.walk:
                    agentSpeed = 1.0f;
                    actualAnimationName = "walk";                    
                    break;
                case GenericCrowd.State.run:
                    agentSpeed = 6.0f;
                    actualAnimationName = "run";                    
                    break;
                case GenericCrowd.State.runScared:
                    agentSpeed = 6.0f;
                    actualAnimationName = "run";                    
                    // Once scaredCounter is zero or below, the scared run ends: state falls back
                    // to plain run at the same speed, and the counter is clamped to zero.
                    if (scaredCounter <= 0.0f)
                    {
                        state = GenericCrowd.State.run;
                        scaredCounter = 0.0f;
                    }
                    break;
                case GenericCrowd.State.falseRadgoll:
                    agentSpeed = 0.0f;
                    actualAnimationName = "getHit";                    
                    break;
            }
        }

        #endregion        
    }
}
