// DirectSoundOut is also in NAudio.Core, where it calls Windows' DirectSound; this names the
// stand-in's (stubs/NAudio.Windows) for every file of this project.
extern alias NAudioWindows;
global using DirectSoundOut = NAudioWindows::NAudio.Wave.DirectSoundOut;
