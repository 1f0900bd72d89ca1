/*
 * Each time the object is enabled, this builds a grid of draggable page objects from the current
 * storybook, one per entry, showing its snapshot and caption. On disable, it destroys those pages
 * and the entries' snapshot textures. If the story cannot be deserialised, the grid deactivates
 * itself.
 */
using UnityEngine;

public class StorybookGrid : CalletorBehaviour
{
	public GameObject				DraggablePagePrefab;
	private UIGrid 					mGrid = null;
	public 	IllustratedStorybook 	mThisStory;

	protected override void Awake()
	{
		base.Awake();
		mGrid = GetComponent<UIGrid>();
	}
	
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
		return;
	}
	
	private void OnEnable()
	{
		if(StorybookManager.Get == null)
			return;
		
		mThisStory = StorybookManager.Get.DeserializeStoryBook(StorybookManager.Get.CurrentStorybook);
		if(mThisStory == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		foreach(StorybookEntry entry in mThisStory.IllustratedStorybookEntryList)
		{
			GameObject page = (GameObject)UnityEngine.Object.Instantiate(DraggablePagePrefab);
			if(page != null)
			{
				page.transform.parent = transform;
				page.transform.localScale = Vector3.one;
				page.transform.localPosition = Vector3.zero;
				MeshRenderer mesh = page.GetComponentInChildren<MeshRenderer>();
				if(mesh != null)
				{
					mesh.material.mainTexture = entry.SnapShot;
				}
				
				UILabel label = page.GetComponentInChildren<UILabel>();
				if(label != null)
				{
					label.text = entry.Caption;
				}
				
				Transform cube = page.transform.FindChild("Cube");
				if(cube != null)
				{
					Vector3 cubeScale = cube.localScale;
					// The page's cube height is scaled by the entry's ratio, so ratio 0.75 turns a
					// height of 1 into 0.75.
					cubeScale.y *= entry.Metadata.Ratio;
					cube.localScale = cubeScale;
				}
			}
		}
		// Lays out all the pages created above in one pass.
		mGrid.Reposition();
	}
	
	private void OnDisable()
	{
		// Unity defers Destroy to the end of the frame, so childCount does not drop during the
		// loop and every child is visited.
		for(int i = 0;i < transform.childCount;++i)
		{
			UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
		}
		
		if(mThisStory != null)
		{
			foreach(StorybookEntry entry in mThisStory.IllustratedStorybookEntryList)
			{
				// The snapshot textures are destroyed along with the pages, and the references are
				// cleared.
				UnityEngine.Object.Destroy(entry.SnapShot);
				entry.SnapShot = null;
			}
		}
	}
}
