/*
 * Forces this object's renderer to a sorting layer, a sorting order and a material render queue.
 * It applies them once at Start and again every frame while isupdate is true.
 */
using UnityEngine;

public class DepthAdjust : MonoBehaviour {
    
    
    public bool setorder;
    public bool setLayer;
    public int sortingOrder;
    public bool isupdate=true;
    public string sortingLayerName = "Default";
    public int renderQueue = 4000;

    void Start()
    {
        SetDepth();
    }

    void Update()
    {
        if (isupdate)
        {
            SetDepth();
        }
    }

    public void SetDepth()
    {
        Renderer renderer = this.GetComponent<Renderer>();
        // Renderer.materials returns this renderer's own material instances, so the queue change
        // affects only this object.
        Material[] mats = renderer.materials;
        foreach (Material mat in mats)
        {
            // Layer and order belong to the whole renderer, so these assignments repeat
            // identically for each material.
            if (setLayer)
            {
                renderer.sortingLayerName = sortingLayerName;
            }
            if (setorder)
            {
                renderer.sortingOrder = sortingOrder;
            }
            mat.renderQueue = renderQueue;
        }
    }


}
