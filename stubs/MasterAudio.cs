// Stand-in for the Master Audio asset (DarkTonic.MasterAudio), which can't be had here: the namespace
// only, for PlayerControl.cs's using; nothing in it is called.
namespace DarkTonic.MasterAudio
{
}
