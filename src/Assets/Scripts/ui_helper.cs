/*
 * Publishes itself as instance on Awake and looks up two shaders by name, overwriting any set in
 * the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ui_helper : MonoBehaviour
{
	public Shader shader;
	public Shader shaderHL;
    public RenderTexture rtHL;
    [System.NonSerialized]
    public static ui_helper instance;
    
	public void Awake()
	{
		instance=this;
		shader=Shader.Find("GAME/2DBackfaceCulled");
		shaderHL=Shader.Find("tk2d/AdditiveVertexColor");
	}
}
