namespace SolvoRa.Services
{
    /// <summary>
    /// The phone's audio player, registered with DependencyService by the platform.
    /// </summary>
    public interface IAudioPlayer
    {
        void Play(string url);
        void Pause();
    }
}
