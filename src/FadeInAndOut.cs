/*
 * Pulses a specular highlight on a set of renderers by swapping their materials for ones using the
 * "Mobile/FadeState" shader and stepping its specularFactor on each Update call. The renderers
 * come from SetRenderers or, lazily, from the highlighted object's children through GRenderer.
 * normalMaterials, fadeMaterials and g_renderers are kept index-aligned so the originals can be
 * restored. AddHightLight starts a pulse that repeats or runs once, and RemoveHightLight restores
 * the materials. This class is not a component, so the owner must call Update once per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class FadeInAndOut
{
    private float g_specularFactor;
    private int g_count;
    private float g_fadeInSpeed;
    private float g_fadeOutSpeed;
    /// <summary>
    /// Counted in Update calls, not seconds: the fade-in lasts g_fadeInTime steps and the whole
    /// pulse ends at g_fadeOutTime.
    /// </summary>
    private int g_fadeInTime = 10;
    private int g_fadeOutTime = 30;
    private List<Renderer> g_renderers = new List<Renderer>();  
    private List<Material> normalMaterials = new List<Material>();
    private List<Material> fadeMaterials = new List<Material>();
    private Material normalMaterial;
    private GameObject g_gameObject;
    private bool fadein = true;
    private bool loop;

    public FadeInAndOut()
    {
        Reset();
    }

    void Reset()
    {
        g_renderers.Clear();
        normalMaterials.Clear();
        fadeMaterials.Clear();
        g_specularFactor = 0;
        g_count = 0;
        this.fadein = true;
    }

    public void SetRenderers(Renderer[] renderers)
    {
        g_renderers.Clear();
        normalMaterials.Clear();
        fadeMaterials.Clear();
        foreach (Renderer render in renderers)
        {
            // Renderers that share an object with a ParticleSystem keep their own materials.
            if(render.GetComponent<ParticleSystem>() == null)
                g_renderers.Add(render);
        } 
        foreach (Renderer renderer in g_renderers)
        {
            // The per-renderer material is stored so RemoveHightLight can put it back.
            normalMaterials.Add(renderer.material);
            Material mat = new Material(Shader.Find("Mobile/FadeState"));
            // Texture, offset and scale are carried over so the fade material shows the same
            // image; otherwise it uses the shader's defaults.
            if (renderer.material != null && renderer.material.HasProperty("_MainTex"))
            {
                mat.mainTexture = renderer.material.mainTexture;
                mat.mainTextureOffset = renderer.material.mainTextureOffset; ;
                mat.mainTextureScale = renderer.material.mainTextureScale;
            }
            fadeMaterials.Add(mat);
            // The fade material is applied at once, before any AddHightLight call.
            renderer.material = mat;
        }
    }

    public void AddHightLight(GameObject hitObj, bool loop = true)
    {
        this.loop = loop;
        if (this.loop)
        {
            g_fadeInTime = 30;
            g_fadeOutTime = 50;
        }
        else
        {
            g_fadeInTime = 10;
            g_fadeOutTime = 20;
        }
        // For loop=true the fade-in speed is 1/30 and the fade-out speed is 1/(50-30-1) = 1/19;
        // for a single pulse they are 1/10 and 1/9.
        g_fadeInSpeed = 1 / (float)g_fadeInTime;
        g_fadeOutSpeed = 1 / (float)(g_fadeOutTime - g_fadeInTime - 1);

        // An existing highlight is removed first, which also resets state, so only one object is
        // highlighted at a time.
        if (g_gameObject != null){
            RemoveHightLight(g_gameObject);
        }else
        { 
            Reset();
        }
        if (g_gameObject == null)
        {
            g_gameObject = hitObj;
            // GRenderer fills the lists from hitObj's children when they are empty; every renderer
            // then gets its fade material.
            if (GRenderer != null)
            {
                for (int i = 0; i < g_renderers.Count; i++)
                {
                    g_renderers[i].material = fadeMaterials[i];
                }
            }
        }


    }

    public void RemoveHightLight(GameObject hitObj)
    {
        if (g_gameObject != null)
        {
            if (GRenderer != null)
            {
                for (int i = 0; i < g_renderers.Count; i++)
                {
                    g_renderers[i].material = normalMaterials[i];
                }
            }
            // Only an object with this exact name is also deactivated on removal.
            if (g_gameObject.name == "waterTileSelect")
            {
                g_gameObject.SetActive(false);
            }
            g_gameObject = null;
        }
        Reset();
    }

    /// <summary>
    /// 渐亮渐暗是否完成
    /// </summary>
    public bool finished()
    {
        // True only in once mode after HighLightOnce has cleared g_gameObject; loop mode never
        // reports finished.
        return g_gameObject == null && !loop;
    }

    public void Update()
    {
        if (loop)
        {
            HighLightLoop();
        }
        else
        {
            HighLightOnce();
        }
    }

    private void HighLightLoop()
    {
        // Both phases run the same full pulse. fadein only flips each time g_count reaches
        // g_fadeOutTime, so each pulse rises then falls.
        if (fadein)
        {
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0;
                g_count = 0;
                fadein = false;
            }

        }
        else
        {
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0;
                g_count = 0;
                fadein = true;
            }
        }
    }

    private void HighLightOnce()
    {
        // Once mode: after g_fadeOutTime steps the factor is zeroed, the original materials return
        // and g_gameObject is cleared, which finished() then reports.
        if (g_gameObject)
        {
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0;
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material = normalMaterials[i];
                        }
                    }
                }
                g_gameObject = null;
                g_count = 0;
            }
        }
        else
        {
            // With no object the counter keeps cycling, restoring the stored materials each time
            // it reaches g_fadeOutTime.
            effectFadeInThenOut();
            if (g_count < g_fadeOutTime)
            {
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material.SetFloat("specularFactor", g_specularFactor);
                        }
                    }
                }
            }
            else
            {
                g_specularFactor = 0;
                if (GRenderer != null)
                {
                    for (int i = 0; i < g_renderers.Count; i++)
                    {
                        if (g_renderers[i] != null)
                        {
                            g_renderers[i].material = normalMaterials[i];
                        }
                    }
                }
                g_count = 0;
            }
        }
        
    }

    private void effectFadeInThenOut()
    {   
        // With g_fadeInTime 10 and g_fadeOutTime 20, steps 1 to 9 add 1/10 each for a peak of 0.9,
        // steps 10 to 19 subtract 1/9 each, and from step 20 nothing changes until the caller
        // resets g_count.
        g_count++;
        if (g_count < g_fadeInTime)
        {
            g_specularFactor += g_fadeInSpeed;
        }
        else if (g_count >= g_fadeInTime && g_count < g_fadeOutTime)
        {
            g_specularFactor -= g_fadeOutSpeed;
        }
    }

    /// <summary>
    /// Returns the cached list when it is filled. Otherwise it builds the list from g_gameObject's
    /// child renderers, creating one fade material per renderer, and it returns null when there is
    /// neither.
    /// </summary>
    private List<Renderer> GRenderer
    {
        get
        {
            if (g_renderers.Count > 0)
            {
                return g_renderers;
            }
            if (g_gameObject != null)
            {
                Renderer[] renderers = g_gameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer renderer in renderers)
                {
                    // This path leaves each renderer's material unchanged; callers assign
                    // fadeMaterials afterwards.
                    Material mat = new Material(Shader.Find("Mobile/FadeState"));
                    mat.mainTexture = renderer.material.mainTexture;
                    mat.mainTextureOffset = renderer.material.mainTextureOffset;
                    mat.mainTextureScale = renderer.material.mainTextureScale;
                    fadeMaterials.Add(mat);
                    normalMaterials.Add(renderer.material);
                    g_renderers.Add(renderer);
                }
                return g_renderers;
            }
            return null;
        }

    }  

}
