/*
 * Draws one chart column for one fish: the player's record bar and the best record bar, each with
 * a weight label above it, and below them the fish name, the champion name and the best weight.
 * Set scales both bars against a shared maximum and updates the texts, Sort orders columns by
 * fBestWeight, and Destroy removes the column's panel.
 */
using ElmeMex.Game.BigFish2;
using BF2UI;
using UnityEngine;


public class GUIRankingWorldRecord_Fish
{
    public PlayObjectPanel panel;
    public BF2TableElementFish tableFish;
    public SpritePlay sprMyGraph;
    public SpritePlay sprBestGraph;
    public SETextMesh_Play textMyWeight;
    public SETextMesh_Play textBestWeight;
    public float fBestWeight;
    public SETextMesh_Play textFishName;
    public SETextMesh_Play textUserName;
    public SETextMesh_Play textWeight;
	
    /// <summary>
    /// The fish name is set once here; the user name and all weights wait for Set.
    /// </summary>
    public GUIRankingWorldRecord_Fish(PlayObjectBase parent, BF2TableElementFish tableFish_)
    {
        panel = PlayObjectPanel.CreatePanel(parent);
        tableFish = tableFish_;
		
        sprMyGraph = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", 14);
        sprMyGraph.SetPosition(20, 0);
        sprBestGraph = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/RANKING.ISP", 15);
        sprBestGraph.SetPosition(77, 0);
        textMyWeight = SETextMesh_Play.CreateTextMeshPlay(panel, 408040286u);
        textBestWeight = SETextMesh_Play.CreateTextMeshPlay(panel, 408040286u);
		
        textFishName = SETextMesh_Play.CreateTextMeshPlay(panel, 408050020u);
        textFishName.textMesh.SetText( tableFish.GetElementStrName().GetString() );
        textFishName.SetPosition(47, 48);
        textFishName.SetCenterAlignment();

        textUserName = SETextMesh_Play.CreateTextMeshPlay(panel, 408050030u);
        textUserName.SetPosition(47, 81);
        textUserName.SetCenterAlignment();

        textWeight = SETextMesh_Play.CreateTextMeshPlay(panel, 408040285u);
        textWeight.SetPosition(47, 115);
        textWeight.SetCenterAlignment();
    }

    /// <summary>
    /// Comparison for List.Sort that puts larger best weights first and returns 0 on equal weights.
    /// </summary>
    public static int Sort(GUIRankingWorldRecord_Fish fish1, GUIRankingWorldRecord_Fish fish2)
    {
        if( fish1.fBestWeight > fish2.fBestWeight ) return -1;
        else if( fish1.fBestWeight < fish2.fBestWeight ) return 1;
        else return 0;
    }

    /// <summary>
    /// Applies SetZTest to both bars and all five text meshes.
    /// </summary>
    public void SetZTest()
    {
        sprMyGraph.SetZTest();
        sprBestGraph.SetZTest();
        textMyWeight.textMesh.SetZTest();
        textBestWeight.textMesh.SetZTest();
        textFishName.textMesh.SetZTest();
        textWeight.textMesh.SetZTest();
        textUserName.textMesh.SetZTest();
    }

    /// <summary>
    /// Both ratios are clamped to 1, so bars are at most 300 pixels high. Height and y are
    /// negative, so each bar extends upward from the baseline and its label sits 17 above the top:
    /// 45 of a 90 maximum gives height -150 and a label at y -167.
    /// </summary>
    public void Set(string chapionName, float fMyWeight, float fBestWeight_, float fMaxWeight)
    {
        fBestWeight = fBestWeight_;

        float fCenter = 300;
        float fRateMyWeight = fMyWeight/fMaxWeight;
        float fRateBestWeight = fBestWeight/fMaxWeight;

        if( fRateMyWeight >= 1.0f ) fRateMyWeight = 1.0f;
        if( fRateBestWeight >= 1.0f ) fRateBestWeight = 1.0f;

        sprMyGraph.SetScalePixel(sprMyGraph.GetCurrSprWidth(), -fCenter * fRateMyWeight);
        sprMyGraph.SetPosition(sprMyGraph.GetPosition().x, -fCenter * fRateMyWeight);
        textMyWeight.textMesh.SetAppendFormatInTable(0, stUserFishInfo.GetLocalizeWeight(fMyWeight));
        textMyWeight.SetPosition(sprMyGraph.GetPosition().x, -fCenter * fRateMyWeight - 17);
        textMyWeight.SetCenterAlignment();

        // Both bars take their width from sprMyGraph.
        sprBestGraph.SetScalePixel(sprMyGraph.GetCurrSprWidth(), -fCenter * fRateBestWeight);
        sprBestGraph.SetPosition(sprBestGraph.GetPosition().x, -fCenter * fRateBestWeight);
        textBestWeight.textMesh.SetAppendFormatInTable(0, stUserFishInfo.GetLocalizeWeight(fBestWeight));
        textBestWeight.SetPosition(sprBestGraph.GetPosition().x, -fCenter * fRateBestWeight - 17);
        textBestWeight.SetCenterAlignment();
		
        textUserName.textMesh.SetText( chapionName );

        // The lower weight text repeats the best weight shown above the best bar.
        textWeight.textMesh.SetAppendFormatInTable(0, stUserFishInfo.GetLocalizeWeight(fBestWeight));
    }
	
    /// <summary>
    /// Destroying the panel removes the bars and texts created under it.
    /// </summary>
    public void Destroy()
    {
        panel.Destroy();	
    }
}
