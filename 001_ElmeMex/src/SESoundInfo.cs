/*
 * Plain data for one sound entry: its file, loop count, volume, pan, range and flags, plus the
 * AudioClip once it is loaded.
 */
using UnityEngine;

public class SESoundInfo
{
    public int index;
    public string strFile;
    public sbyte LoopCnt;
    public float fVolume;
    public float fPan;
    public short iSolidRange;
    public bool bSolid;
    public bool bDuplicate;
    public bool bIfChangeMotionThenStop;

    public AudioClip audioClip;
}
