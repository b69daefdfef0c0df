/*
 * Holds inspector-assigned references to a set of shaders and two prefabs, and exposes the running
 * instance through a static field. On Awake it publishes itself, creates one copy of each
 * shared-mesh prefab and keeps its own GameObject alive across scene loads, so the references stay
 * reachable for the whole session.
 */
using System;
using UnityEngine;

public class BF2ShaderLink : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins, and each instance that wakes creates its
    /// own prefab copies.
    /// </summary>
    public static BF2ShaderLink shared;
	public Shader	shader_ElmeMex_Sprite2DAlphaBlend_VertexLit;
	public Shader	shader_ElmeMex_TestVertexWeight;
	public Shader	shader_ElmeMex_Line;
	public Shader	shader_ElmeMex_White;
	public Shader	shader_ElmeMex_White_ZTest;
	public Shader	shader_ElmeMex_Sprite2DMask;
	public Shader	shader_ElmeMex_Sprite2DAlphaBlend_ZTest;
	public Shader	shader_ElmeMex_Sprite2DAdditive_ZTest;
	public Shader	shader_ElmeMex_Sprite2DNone_ZTest;
	public Shader	shader_ElmeMex_Sprite2DNone;
    public Shader	shader_ElmeMex_Sprite2DNone_MVP;
	public Shader	shader_ElmeMex_Sprite2DAlphaBlend;
	public Shader	shader_ElmeMex_Sprite2DAlphaBlend_NoColor;
	public Shader	shader_ElmeMex_Sprite2DAdditive;
	public Shader	shader_ElmeMex_Sprite2D_WaterEffect_AlphaBlend;
	public Shader	shader_ElmeMex_Sprite2D_WaterEffect_Additive;
	public Shader	shader_GUI_TextShader;
	public Shader	shader_ElmeMex_TextMesh;
	public Shader	shader_ElmeMex_TextMesh_ZTest;
	public Shader	shader_ElmeMex_TextMesh_Outline;
	public Shader	shader_ElmeMex_TextMesh_Outline_EZGUI;
	public Shader	shader_ElmeMex_TextMesh_Outline_ZTest;
	public Shader	shader_ElmeMex_TextMesh_Outline_RichText;
	public Shader	shader_ElmeMex_TextMesh_Outline_RichText_EZGUI;
	public Shader	shader_ElmeMex_TextMesh_Outline_RichText_ZTest;
	public Shader	shader_ElmeMex_TextMesh_RichText;
	public Shader	shader_ElmeMex_TextMesh_RichText_ZTest;
	public Shader	shader_ElmeMex_TextMesh_Shadow;
	public Shader	shader_ElmeMex_TextMesh_Shadow_ZTest;
	public Shader	shader_ElmeMex_TextMesh_Shadow_RichText;
	public Shader	shader_ElmeMex_TextMesh_Shadow_RichText_ZTest;

	/// <summary>
	/// Instantiated once per Awake; the created copies are not stored in any field here.
	/// </summary>
	public UnityEngine.Object prefab_Sprite2D_SharedMesh;
	public UnityEngine.Object prefab_Sprite2D_SharedMesh_Mask;
	
	void Awake()
	{
		shared = this;
		UnityEngine.Object.Instantiate( prefab_Sprite2D_SharedMesh );
		UnityEngine.Object.Instantiate( prefab_Sprite2D_SharedMesh_Mask );
        // Keeps this object, and with it the object the static shared field points to, alive
        // across scene loads.
        UnityEngine.Object.DontDestroyOnLoad( gameObject );
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
