/*
 * Paints the dinosaur under the pointer with the dragged berry's color when the item is dropped,
 * then fires any StoryEvent on this object and counts a paint interaction. Without an inventory
 * item the drop does nothing, not even the base release.
 */
using UnityEngine;

public class DragDropBerryItem : UIDragDropItem
{
    public InventoryItem mInventoryItem;

    public void SetInventoryItem(InventoryItem xItem)
    {
        mInventoryItem = xItem;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
		if (mInventoryItem == null)
		{
            return;
		}

		// Only materials using these two shaders take the berry color; other materials on the dino
		// keep theirs.
		Shader shaderBumpDiff = Shader.Find("Bumped Diffuse");
		Shader shaderBrachioOutline = Shader.Find("Toon/Lighted Outline");
		Color color = this.mInventoryItem.mColor;

        // The splash sound plays even when the drop misses.
        MasterAudio.PlaySound("PaintSplash");
        if (surface != null)
        {
            //Generate a ray going out from the mobile device
            RaycastHit hit;
            // The ray is cast from the current pointer position rather than from the drop surface.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only colliders on the BabyDinosaur layer count; any miss releases the item
            // and skips the story event and achievement.
            if (!Physics.Raycast(ray, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("BabyDinosaur"))))
            {
                base.OnDragDropRelease(surface);
                return;
            }
            //filter out all objects except dinos
            if (hit.collider.gameObject.GetComponent<DinoBehavior>() == false)
            {
                base.OnDragDropRelease(surface);
                return;
            }
            SkinnedMeshRenderer[] skinnedMeshRenderers =  hit.collider.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (skinnedMeshRenderers.Length > 0)
            {
                foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
                {
                    foreach (Material material in skinnedMeshRenderer.materials)
                    {
                        if (material.shader == shaderBumpDiff || material.shader == shaderBrachioOutline)
                        {
                            material.color = color;
                        }
                    }
                }
            }
        }

        // A null surface skips painting but still reaches the story event and the achievement
        // below.
        StoryEvent story_event = GetComponent<StoryEvent>();
        
        if(story_event != null)
        {
            story_event.EventTextData = GetComponent<StorybookTextData>();
            story_event.OnTrigger();
        }
        
        AchievementManager.Get.IncrementInteractionAchievement("ePaint", 1);

            base.OnDragDropRelease(surface);
        return;
    }
}
