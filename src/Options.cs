/*
 * A serializable settings holder: bgm, soundFx and vibration start at 1, and fps at 0.
 */
using System;

[Serializable]
public class Options
{
	public int fps;
    public int bgm = 1;
    public int soundFx = 1;
	public int vibration = 1;
}
