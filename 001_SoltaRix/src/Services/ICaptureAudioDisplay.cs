/*
 * Contract with one parameterless method, AudioDisplay, that returns a bool.
 */
namespace SoltaRix.Services
{
    public interface ICaptureAudioDisplay
    {
        bool AudioDisplay();
    }
}
