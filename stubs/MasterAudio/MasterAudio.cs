// Stands in for the DarkTonic.MasterAudio namespace: nothing of it is called, only its using is kept.
namespace DarkTonic.MasterAudio
{
    internal class MasterAudioStandIn { }
}
