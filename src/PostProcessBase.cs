/*
 * Base class for camera image effects. It disables itself when image effects or its shader are
 * unsupported. It creates a hidden, unsaved Material from the shader on first use and destroys
 * that material when disabled.
 */
using UnityEngine;

[AddComponentMenu("")]
public class PostProcessBase : MonoBehaviour
{
	public Shader shader;
	
	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave; 
			}
			return m_Material;
		}
	}
	private Material m_Material;

	protected void Start() 
	{
		if(!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		
		if (!shader || !shader.isSupported)
		{
			enabled = false;
		}
	}

	protected void OnDisable() 
	{
		if (m_Material)
		{
			DestroyImmediate(m_Material);
		}
	}
}
