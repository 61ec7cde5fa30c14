/*
 * A persistent singleton that switches scenes behind a loading image. Start registers the
 * instance, sets the screen resolution, loads the configuration and requests level 1. GoToLevel
 * only records the target and arms a four-frame countdown. Update runs that countdown and then
 * loads the scene; after that it counts down the time the image stays up, then fades the image
 * out. GoToNextLevel and GoToPreviousLevel pick the target from actualLevel.
 */
using UnityEngine;
using DATG.OneClickCarCreator;

namespace ZENVOVIK {
    /**
     * This class loads the game levels
     * */
    public class SceneConnector : MonoBehaviour {

        //SINGLETON
        public static SceneConnector SCENE_CONNECTOR;

        public static float timeScaleLimiterCounter=0;

        //BEFORE LOAD LEVEL, WAIT...
        private int counterBeforeLoad;
        /// <summary>
        /// Seconds the loading image stays fully shown after the load before it starts fading; each
        /// GoToLevel call resets it.
        /// </summary>
        private float counterBeforeRemovingLoadingScreen=2;

        //THE CURRENT LEVEL ID
        private int actualLevel;

        //LOADING BG IMAGE
        private CartoonImage2D LoadingBG;

        //CONFIG SAVER
        public ConfigSaver config;

        //KEEP MAX TIME SCALE STATIC FOR ESTHETICS
        public static float maxTimeScale = 1f;

        /**
         * START()
         */
        void Start()
        {
            //GAME GENERAL CONFIG

            //MULTISCENE
            DontDestroyOnLoad(transform.gameObject);
            SCENE_CONNECTOR = this;

            //RESOLUTION
            int minWidth = 1024;
            float targetaspect = (16f / 9f);
            // 1024 / (16/9) = 576, so the game runs fullscreen at 1024x576.
            Screen.SetResolution(minWidth, (int) (minWidth / targetaspect), true);


            //SAVING CONFIGURATION

            ConfigSaver.LoadIfNotExists();

            // Must run before GoToLevel, which uses LoadingBG.
            LoadingBG = BasicFunctions.GetTransformInChildsByName(transform, "LoadingBG").GetComponent<CartoonImage2D>();
            //LOAD LOGIN
            GoToLevel(1, 2);



        }



        /**
         * GO TO LEVEL "l" WAIT "loadingTime" SECONDS BEFORE GO BACK THE LOADING SCREEN
         *
         * */
        private void GoToLevel(int l, float loadingTime)
		{
            counterBeforeRemovingLoadingScreen = loadingTime;

            // A zero hold time leaves the loading image hidden, so the switch happens without it.
            if (counterBeforeRemovingLoadingScreen>0)
            {
                LoadingBG.SetFading(1);
            }
            else
            {
                LoadingBG.SetFading(0);
            }

            actualLevel = l;
            // The load itself happens four Update calls later, inside Update.
            counterBeforeLoad = 4;        
            GameConfigurationExtended.PAUSE_MODE = false;
        }

        /**
         * GO TO THE PREVIOUS LEVEL or NEXT
         * */
        public void GoToPreviousLevel()
        {
            // Going from level 2 back to 1 skips the loading image; from any other level it shows
            // for 2 seconds.
            if (this.actualLevel == 2)
            {
                GoToLevel(1, 0);//MANIA MENÚ
            }
            else
            {
                GoToLevel(1, 2);//GEST MENÚ

            }
        }
        public void GoToNextLevel()
        {
            if (this.actualLevel == 1)
            {
                GoToLevel(2, 0);//MANIA MENÚ
            }
            else if (this.actualLevel == 2)
            {
                // Circuit scenes start at build index 5, so SELECTED_SCENE_INDEX 1 loads scene 6.
                GoToLevel(5+GameConfigurationExtended.SELECTED_SCENE_INDEX, 0.5f);//MANIA MENÚ
            }
            else if (this.actualLevel == 3)
            {
                GoToLevel(4, 0);//MANIA MENÚ
            }
           else if (this.actualLevel == 4)
            {
                GoToLevel(5 + GameConfigurationExtended.SELECTED_SCENE_INDEX, 0.5f);//MANIA MENÚ
            }
            else
            {
                // Any other level has no next level, so only pause mode is cleared.
                GameConfigurationExtended.PAUSE_MODE = false;

            }

        }


        /**
         * HANDLE BASIC INPUT
         * 
        **/
        void HandleBasics()
        {

            //RELOAD CURRENT SCENE
            if (CrossPlatformInputManager.GetButtonDown("ReloadScene"))
            {
                // Reloads the current level with a 2-second loading image.
                GoToLevel(actualLevel, 2);
            }

        }

        /**
         * UPDATE
         * 
         * */
        void Update()
        {
            DontDestroyOnLoad(transform.gameObject);

            if (counterBeforeLoad > 0)
            {
                counterBeforeLoad--;
                if (counterBeforeLoad<=0)
                {
                    counterBeforeLoad = 0;
                    
                    // The load replaces the current scene; this object survives because of
                    // DontDestroyOnLoad.
                    Application.LoadLevel(actualLevel);
                }
            }else
            {
                HandleBasics();

                this.GetComponent<AudioSource>().loop = true;
                // Music plays only for levels up to 4.
                this.GetComponent<AudioSource>().enabled=actualLevel <= 4; 

                // The hold time only counts down once the countdown has finished and the scene is
                // loaded.
                counterBeforeRemovingLoadingScreen -= Time.deltaTime;
            }

            // The image object is hidden once its fading reaches zero.
            LoadingBG.gameObject.SetActive(LoadingBG.GetFading() > 0);
            
            if (counterBeforeRemovingLoadingScreen <= 0)
            {
                counterBeforeRemovingLoadingScreen = 0;
                // Fades at 2 units per second, so a fading of 1 is gone in about 0.5 seconds.
                LoadingBG.DecreaseFading(2 * Time.deltaTime);
            }

        }
    }
}
