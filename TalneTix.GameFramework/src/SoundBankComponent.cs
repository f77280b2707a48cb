using Microsoft.Xna.Framework.Audio;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// An XACT wave bank and sound bank on the game's AudioEngine, which must be initialized first.
    /// </summary>
    public class SoundBankComponent : IFrameworkComponent
    {
        private SoundBank m_SoundBank;
        private WaveBank m_WaveBank;

        public SoundBankComponent(GameObject owner, string waveBankPath, string soundBankPath)
        {
            m_WaveBank = new WaveBank(owner.Game.AudioEngine, waveBankPath);
            m_SoundBank = new SoundBank(owner.Game.AudioEngine, soundBankPath);
        }

        public void PlayCue(string name)
        {
            m_SoundBank.PlayCue(name);
        }
    }
}
