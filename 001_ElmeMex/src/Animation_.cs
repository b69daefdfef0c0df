/// <summary>
/// Holds one animation's tracks, events, boundary rect and sort-link track indices. GetTrack
/// returns null for an index outside the track array. GetTotalFrame reads the last key of each
/// non-null track and returns the largest frame index found, or 0 when there are no tracks or no
/// keys.
/// </summary>
public class Animation_
{
	public string name;

	public AniTrack[] aniTracks;
	public AnimationEventBase[] events;

	public SERect boundaryRect;
	public int[] sortLinkTracks;

	public int GetTrackCnt()
	{
		return aniTracks.Length;
	}

	public AniTrack GetTrack(int idx)
	{
		if(idx < 0 || idx >= aniTracks.Length)
		{
			return null;
		}
		else
		{
			return aniTracks[idx];
		}
	}

	public int GetSort_LinkTrackCnt()
	{
		return sortLinkTracks.Length;
	}

	public int GetSort_LinkTrack(int idx)
	{
		return sortLinkTracks[idx];
	}

	public int GetTotalFrame()
	{
		int nTotal = 0;
		{
			AniTrack at;
			AniKey lastKey;

			for(int jj = 0 ; jj < GetTrackCnt() ; jj ++)
			{
				at = aniTracks[jj];

				if(at != null)
				{
					lastKey = at.GetKey(at.GetKeyCnt() - 1);

					if(lastKey != null)
					{
						if(nTotal < lastKey.GetFrameIdx())
						{
							nTotal = lastKey.GetFrameIdx();
						}
					}
				}
			}
		}

		return nTotal;
	}
}
