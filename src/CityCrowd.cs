/*
 * People variant of GenericCrowd: Awake sets the people crowd type, and the override maps each
 * state to an agent speed and a Realistic_Audience animation clip. Unlike the animal variant, it
 * does not add itself to CrowdGenerator.crowdList here.
 */
using MISANOR;
using UnityEngine;

namespace ZENVOVIK
{
    public class CityCrowd : GenericCrowd
    {

        #region MONO

        private void Awake()
        {
            this.crowdType = GenericCrowd.CrowdType.people;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Idle and falseRadgoll stop the agent at speed 0, walk uses 1, and both run states use 6;
        /// a state not listed keeps the previous speed and clip.
        /// </summary>
        protected override void CatchAnimationsAndPlayerSpeed()
        {
            switch (state)
            {
                case GenericCrowd.State.idle:
                    agentSpeed = 0.0f;
                    actualAnimationName = "Realistic_Audience_idle";
                    break;
                case GenericCrowd.State.walk:
                    agentSpeed = 1.0f;
                    actualAnimationName = "Realistic_Audience_walk";
                    break;
                case GenericCrowd.State.run:
                    agentSpeed = 6.0f;
                    actualAnimationName = "Realistic_Audience_run";
                    break;
                case GenericCrowd.State.runScared:
                    agentSpeed = 6.0f;
                    actualAnimationName = "Realistic_Audience_runScared";
                    // When the scare counter has run out, runScared turns into run and the counter
                    // is clamped at zero.
                    if (scaredCounter <= 0.0f)
                    {
                        state = GenericCrowd.State.run;
                        scaredCounter = 0.0f;
                    }
                    break;
                case GenericCrowd.State.falseRadgoll:
                    agentSpeed = 0.0f;
                    actualAnimationName = "Realistic_Audience_falseRagdoll";
                    break;
            }
        }

        #endregion        
    }
}
