/*
 * Wraps the GOG Galaxy SDK as a single shared manager: the first read of Instance (or a call to
 * Initialize) builds it, and the constructor initialises the SDK, creates the authentication
 * listener and asks the SDK to sign the user in. The SDK reports the sign-in result later, through
 * the listener, during ProcessData, so Update must be called regularly. On success the listener
 * stores the user's GalaxyID and starts stats and achievements through Instance. The status
 * queries (signed in, logged on, add-on installed, game language) catch SDK errors and return
 * false or null instead of throwing. Dispose tears these pieces down in reverse order and clears
 * the singleton.
 */
using System;
using Galaxy.Api;

namespace JumpKing.GogGalaxy
{
    public class GalaxyManager : IDisposable
    {
            /// <summary>
            /// Set by the constructor rather than by Instance, so every construction path registers
            /// itself here; Dispose sets it back to null.
            /// </summary>
            private static GalaxyManager _instance = null;
            public  StatsAndAchievements StatsAndAchievements;

            /// <summary>
            /// Static so the nested listener can write it without holding a manager; it stays null
            /// until the first successful sign-in, and Dispose does not clear it.
            /// </summary>
            private static GalaxyID myGalaxyID = null;
            public GalaxyID MyGalaxyID
            {
                get { return myGalaxyID; }
            }

            /// <summary>
            /// True only if SDK Init returned without raising GalaxyInstance.Error; sign-in is
            /// attempted whatever its value.
            /// </summary>
            private bool galaxyFullyInitialized = false;
            public bool GalaxyFullyInitialized
            {
                get { return galaxyFullyInitialized; }
            }

            public  static GalaxyManager Instance 
            {
                get 
                {
                    if (_instance == null)
                    {
                        // The constructor stores itself in _instance, so the object created here
                        // does not need to be assigned.
                        new GalaxyManager();
                    }
                    return _instance;
                }
            }
            private readonly string clientID = "YOUR_CLIENT_ID";
            private readonly string clientSecret = "YOUR_CLIENT_SECRET";
            /// <summary>
            /// Created before SignIn, so a listener exists when the SDK reports the sign-in
            /// outcome.
            /// </summary>
            public AuthenticationListener authListener;

            public class AuthenticationListener : GlobalAuthListener
            {
                    public override void OnAuthSuccess()
                    {
                          Debug.Log("Successfully signed in");
                          // The ID is stored before stats start, so the stats code runs only once
                          // a signed-in user is known.
                          myGalaxyID = Galaxy.Api.GalaxyInstance.User().GetGalaxyID();
                          GalaxyManager.Instance.StartStatsAndAchievements();
                    }

                    public override void OnAuthFailure(IAuthListener.FailureReason failureReason)
                    {
                          Debug.LogWarning("Failed to sign in for reason " + failureReason);
                    }

                    public override void OnAuthLost()
                    {
                          Debug.LogWarning("Authorization lost");
                    }
            }

            public GalaxyManager()
            {
                if (_instance == null)
                {
                    _instance = this;
                }
                else
                {
                    // A second manager is refused; other code should reach the manager through
                    // Instance or Initialize.
                    throw new Exception("manager already exists");
                }
                
                // The SDK is initialised before SignIn calls into it. If Init fails, SignIn still
                // runs, and its own SDK error is caught and logged.
                Init();

                ListenersInit();
                
                SignIn();
            }
            
            public static void Initialize()
            {
                // Reading Instance forces construction, which initialises the SDK and starts
                // sign-in; the local variable is not used.
                GalaxyManager test = Instance;
            }

            public void Update()
            {
                // Lets the SDK do its pending work and deliver listener callbacks such as
                // OnAuthSuccess; without regular calls, sign-in never completes from the game's
                // point of view.
                Galaxy.Api.GalaxyInstance.ProcessData();
            }

            public void Dispose()
            {
                // Features are shut down and listeners released before the SDK itself; _instance
                // is cleared last, so a later Instance read builds a new manager.
                ShutdownAllFeatureClasses();

                ListenersDispose();

                Galaxy.Api.GalaxyInstance.Shutdown(true);

                _instance = null;
            }


            private void ListenersInit()
            {
                if (authListener == null)
                {
                    authListener = new AuthenticationListener();
                }
            }

            private void ListenersDispose()
            {
                if (authListener != null)
                {
                    authListener.Dispose();
                }
            }

            //This is only the interface for this feature,
            //you need to Start and Stop it whenever it's needed (e.g. on feature enter/exit event)
            public void StartStatsAndAchievements()
            {
                // Repeated sign-in success creates the object only once.
                if (StatsAndAchievements == null)
                    StatsAndAchievements = new StatsAndAchievements();

            }

            public void ShutdownStatsAndAchievements()
            {
                // Does nothing if stats were never started.
                if (StatsAndAchievements != null)
                {
                    StatsAndAchievements.Dispose();
                    StatsAndAchievements = null;
                }
            }

            public void ShutdownAllFeatureClasses()
            {
                ShutdownStatsAndAchievements();
            }

            private void Init()
            {
                var initParams = new InitParams(clientID, clientSecret);

                Debug.Log("Initializing GalaxyPeer instance...");
                try
                {

                    Galaxy.Api.GalaxyInstance.Init(initParams);
                    galaxyFullyInitialized = true;
                }
                catch (Galaxy.Api.GalaxyInstance.Error ex)
                {
                    Debug.LogWarning("Init failed for reason " + ex);
                    galaxyFullyInitialized = false;
                }
            }

            private void SignIn()
            {
                Debug.Log("Signing user in...");
                try
                {
                    GalaxyInstance.User().SignInGalaxy();
                }
                catch (Galaxy.Api.GalaxyInstance.Error ex)
                {
                    Debug.LogWarning("SignIn failed for reason " + ex);
                }
            }

            /// <summary>
            /// Use silent param to avoid spamming log each frame, but allow to check status if needed
            /// </summary>
            public bool IsSignedIn(bool silent = false)
            {
                // Defaults to false, which is also the result when the SDK raises an error.
                bool signedIn = false;
                if (!silent) Debug.Log("Checking SignedIn status...");
                try
                {
                    signedIn = GalaxyInstance.User().SignedIn();
                    if (!silent) Debug.Log("User SignedIn: " + signedIn);
                }
                catch (Galaxy.Api.GalaxyInstance.Error ex)
                {
                    if (!silent) Debug.LogWarning("Could not check user signed in status for reason " + ex);
                }

                return signedIn;
            }

            /// <summary>
            /// Use silent param to avoid spamming log each frame, but allow to check status if needed
            /// </summary>
            public bool IsLoggedOn(bool silent = false)
            {
                // False is returned both for a user who is not logged on and for a failed SDK
                // query.
                bool loggedOn = false;
                if (!silent) Debug.Log("Checking LoggedOn status...");
                try
                {
                    loggedOn = GalaxyInstance.User().IsLoggedOn();
                    if (!silent) Debug.Log("User logged on: " + loggedOn);
                }
                catch (Galaxy.Api.GalaxyInstance.Error ex)
                {
                    if (!silent) Debug.LogWarning("Could not check user logged on status for reason " + ex);
                }

                return loggedOn;
            }

            public bool IsDlcInstalled(UInt64 productID)
            {
                // False covers both an add-on that is not installed and a failed query; only the
                // log tells them apart.
                bool installed = false;

                Debug.Log("Checking is DLC " + productID + " installed");
                try
                {
                    installed = GalaxyInstance.Apps().IsDlcInstalled(productID);
                    Debug.Log("DLC " + productID + " installed " + installed);
                }
                catch (Galaxy.Api.GalaxyInstance.Error ex)
                {
                    Debug.LogWarning("Could not check is DLC " + productID + " installed for reason " + ex);
                }

                return installed;
            }

            public string GetCurrentGameLanguage()
            {
                // Stays null if the SDK throws, so callers must handle a null language.
                string language = null;

                Debug.Log("Checking current game language");
                try
                {
                    language = GalaxyInstance.Apps().GetCurrentGameLanguage();
                    Debug.Log("Current game language is " + language);
                }
                catch (Galaxy.Api.GalaxyInstance.Error ex)
                {
                    Debug.Log("Could not check current game language for reason " + ex);
                }

                return language;
            }
    }
}
