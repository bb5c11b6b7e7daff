// Stand-in for FMOD Studio (FMOD.Studio): the game only imports its namespace; sound is plain here.
namespace FMOD.Studio
{
    public struct EventInstance
    {
    }
}
