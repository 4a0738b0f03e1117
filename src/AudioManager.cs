/*
 * Wraps the XNA XACT audio engine, wave bank and sound bank in one game component that is reached
 * through static members. Initialize builds the single instance and registers it with the game's
 * components, and the game then calls Update each frame to pump the engine. GetCue and PlayCue go
 * through the stored instance. When Initialize has not run or no audio hardware was found, GetCue
 * returns null and PlayCue does nothing. Dispose releases the two banks and then the engine.
 */
#region Using Statements


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace TowerDefense
{
    public class AudioManager : GameComponent
    {
        #region Fields

        // Audio Manager singleton
        private static AudioManager audioManager = null;

        // Cues
        public static Cue introductionCue;
        public static Cue gameCue;

        // Audio engine
        private AudioEngine audioEngine;

        // Sound bank (.xsb)
        private SoundBank soundBank;

        // Wave bank (.xwb)
        private WaveBank waveBank;

        public static bool PlaySounds = true;
        public static bool PlayMusics = true;

        #endregion

        #region Initialization

        private AudioManager(Game game, string settingsFile, string waveBankFile, string soundBankFile)
            : base(game)
        {
            try
            {
                // The engine is created first because both banks are built on it. On machines
                // without audio hardware all three fields end up null, and every accessor below
                // checks for that.
                audioEngine = new AudioEngine(settingsFile);
                waveBank = new WaveBank(audioEngine, waveBankFile);
                soundBank = new SoundBank(audioEngine, soundBankFile);
            }
            catch (NoAudioHardwareException)
            {
                audioEngine = null;
                waveBank = null;
                soundBank = null;
            }
        }

        /// Initializes the AudioManager
        public static void Initialize(Game game, string settingsFile, string waveBankFile, string soundBankFile)
        {
            // Instance of audio manager
            audioManager = new AudioManager(game, settingsFile, waveBankFile, soundBankFile);

            // Add audio manager in GameComponents
            if (game != null)
                game.Components.Add(audioManager);
        }

        #endregion

        #region Accessors

        /// Returns a cue from sound bank in order to play it later
        /// Because we need a cue
        public static Cue GetCue(string cueName)
        {
            // Callers get null both before Initialize and when audio is unavailable, so a returned
            // cue must be checked before use.
            if (audioManager == null || audioManager.audioEngine == null || audioManager.soundBank == null || audioManager.waveBank == null)
                return null;

            return audioManager.soundBank.GetCue(cueName);
        }

        #endregion

        #region Public Methods

        /// Play the SFX that fits with the name param
        public static void PlayCue(string cueName)
        {
            if (audioManager != null && audioManager.audioEngine != null && audioManager.soundBank != null && audioManager.waveBank != null)
                audioManager.soundBank.PlayCue(cueName);
        }

        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        {
            // XACT expects the engine to be updated every frame; the null check covers the case
            // where no hardware was found.
            if (audioEngine != null)
                audioEngine.Update();
            base.Update(gameTime);
        }

        #endregion

        #region Destroy

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // Released in the reverse of creation order, so the engine that both banks
                    // were built on goes last. Each field is nulled, so a second Dispose skips it.
                    if (soundBank != null)
                    {
                        soundBank.Dispose();
                        soundBank = null;
                    }

                    if (waveBank != null)
                    {
                        waveBank.Dispose();
                        waveBank = null;
                    }

                    if (audioEngine != null)
                    {
                        audioEngine.Dispose();
                        audioEngine = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
