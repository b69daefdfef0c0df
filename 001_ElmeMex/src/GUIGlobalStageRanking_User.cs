/*
 * Builds one row of a stage ranking list from a UserRankingInfo: rank, nickname, a profile picture
 * and a score, laid out left to right. The three sprite frames come from the ranking sheet and
 * depend on the row. The current user's own name uses 7 to 9, an empty nickname uses 1 to 3, and
 * everyone else uses 4 to 6. The constructor creates the sprites and their texts and then calls
 * Set, which rewrites the rank, name and score. Set can be called again later to show other data
 * in the same sprites.
 */
using System;

using UnityEngine;

using System.Net.Sockets;

using CyleDor.Ranking.Prilevik;
using CyleDor.Ranking.Prilevik.Comm2Prilevik;
using CyleDor.Ranking.Prilevik.Comm2Server;

using Renrotix.NetworkChecker;

public class GUIGlobalStageRanking_User
{
    public PlayObjectPanel  panel;
    public GUIGlobalProfilePicture pic;
    public UserRankingInfo  userInfo;

    public SpritePlay       sprRank;
    public SpritePlay       sprNickname;
    public SpritePlay       sprPoint;

    public GUIGlobalStageRanking_User(PlayObjectBase parent, UserRankingInfo userInfo_)       
    {
        userInfo = userInfo_;

        int backGroundSpriteIndex = 4;
        int nicknameTextSpriteIndex = 5;
        int totalScoreTextSpriteIndex = 6;
        // The own row is found by comparing nicknames with the profile's user name. The empty-name
        // case is tested only when that fails.
        if (userInfo.m_nickname.Equals(UserProfileInfo.shared.GetUserName()))
        {
            backGroundSpriteIndex = 7;
            nicknameTextSpriteIndex = 8;
            totalScoreTextSpriteIndex = 9;
        }
        else if (userInfo.m_nickname.Length == 0)
        {
            backGroundSpriteIndex = 1;
            nicknameTextSpriteIndex = 2;
            totalScoreTextSpriteIndex = 3;
        }

        panel = PlayObjectPanel.CreatePanel(parent);

        sprRank = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", backGroundSpriteIndex);
        sprRank.CreateText(408050060u);
        // Each sprite is placed at half its size plus an x offset, so its left edge sits at 0, 104
        // or 325.
        sprRank.SetPosition(sprRank.GetSize() / 2.0f);

        sprNickname = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", nicknameTextSpriteIndex);
        sprNickname.CreateText(408050050u);
        sprNickname.SetPosition(sprNickname.GetSize()/2.0f + new Vector2(104.0f, 0.0f));
        sprNickname.GetTextMesh_Play().SetPosition(sprNickname.GetTextMesh_Play().GetPosition() + new Vector2(18.0f, 0.0f));


        // m_param1 is used as the Facebook ID. The picture is 37 pixels, without a frame, and
        // fades in.
        pic = GUIGlobalProfilePicture.Create(userInfo.m_param1, panel, false, 37);
        pic.SetPosition(124, 20);

        sprPoint = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", totalScoreTextSpriteIndex);
        // The "n0" format groups thousands with no decimals. Example: 1234567 becomes "1,234,567"
        // with culture-dependent separators. Set writes the same value again.
        sprPoint.CreateText(408050060u).textMesh.SetText(userInfo.m_score.ToString("n0"));
        sprPoint.SetPosition(sprPoint.GetSize()/2.0f + new Vector2(325.0f, 0.0f));

        Set(userInfo_);
    }

    public void Set(UserRankingInfo userInfo_)
    {
        userInfo = userInfo_;

        // A ranking of 0 shows a table string instead of a number.
        if (userInfo.m_ranking == 0)
            sprRank.GetTextMesh_Play().textMesh.SetTable(401040410u);
        else
            sprRank.GetTextMesh_Play().textMesh.SetText(userInfo.m_ranking.ToString());

        sprNickname.GetTextMesh_Play().textMesh.SetText(userInfo.m_nickname);

        sprPoint.GetTextMesh_Play().textMesh.SetText(userInfo.m_score.ToString("n0"));
    }

    /// <summary>
    /// Applies z-testing to all three sprites and the picture.
    /// </summary>
    public void SetZTest()
    {
        sprRank.SetZTest();
        sprNickname.SetZTest();
        sprPoint.SetZTest();
        pic.SetZTest();
    }
}
