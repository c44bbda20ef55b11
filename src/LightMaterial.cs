using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class for swapping the materials of a light fixture between on and off states
/// </summary>
public class LightMaterial : MonoBehaviour
{
    [Tooltip("The gameobjects containing light materials")]
    public List<GameObject> materialSources;
    [Tooltip("The index of the material within the object")]
    public int materialIndex;
    [Tooltip("The material to use in on state")]
    public Material onMaterial;
    [Tooltip("The material to use in off state")]
    public Material offMaterial;
    private LightSwitch parent;
    private List<MeshRenderer> renderers = new List<MeshRenderer>();

    public void Start()
    {
        // collect the gameobjects of all lights in this fixture
        List<Light> childLights = gameObject.GetComponentsInChildren<Light>(true).ToList();
        // A fixture is linked to its switch through the Light components in its children.
        List<GameObject> parents = new List<GameObject>();
        childLights.ForEach(l => parents.Add(l.gameObject));

        // find the switch that controls these lights
        parent = FindObjectsOfType<LightSwitch>().Where(s => parents.Intersect(s.lights).Any()).FirstOrDefault();

        // set the initial material of each source to the switch state
        foreach (GameObject source in materialSources)
        {
            MeshRenderer meshRenderer = source.GetComponent<MeshRenderer>();
            // Renderer.materials returns a copy of the array, so the changed array has to be
            // assigned back for the swap to take effect.
            Material[] materials = meshRenderer.materials;
            // materialIndex must be a valid slot on every source renderer.
            materials[materialIndex] = parent.state ? onMaterial : offMaterial;
            meshRenderer.materials = materials;
            renderers.Add(meshRenderer);
        }
    }

    /// <summary>
    /// method to swap the materials of all renderers to the new state
    /// </summary>
    /// <param name="newState"></param>
    public void UpdateMaterials(bool newState)
    {
        // Only the single slot at materialIndex is swapped; the renderer's other materials are
        // left as they are.
        if (newState)
        {
            foreach (MeshRenderer meshRenderer in renderers)
            {
                Material[] materials = meshRenderer.materials;
                materials[materialIndex] = onMaterial;
                meshRenderer.materials = materials;
            }
        }
        else
        {
            foreach (MeshRenderer meshRenderer in renderers)
            {
                Material[] materials = meshRenderer.materials;
                materials[materialIndex] = offMaterial;
                meshRenderer.materials = materials;
            }
        }
    }
}
