/*
 * Shows the one sticker object matching a dinosaur type by activating it and deactivating every
 * other entry in StickerTextures.
 */
using System.Collections.Generic;
using UnityEngine;

public class DinoStickers : CalletorBehaviour
{
	public enum StickerType
	{
		CeraSticker = 0,
		OviraSticker,
		SpinoSticker,
		StegoSticker,
		ZupaSticker,
		TrexSticker,
	};
	public List<GameObject> StickerTextures;

	public void ShowSticker(PlayerManager.DinosaurType dinosaurType)
	{
		StickerType type;
		switch(dinosaurType)
		{
			case PlayerManager.DinosaurType.Cerasinops:
				type = StickerType.CeraSticker;
			break;

			case PlayerManager.DinosaurType.Oviraptor:
				type = StickerType.OviraSticker;
			break;

			case PlayerManager.DinosaurType.Spinosaurus:
				type = StickerType.SpinoSticker;
			break;
			
			case PlayerManager.DinosaurType.Stegosaurus:
				type = StickerType.StegoSticker;
			break;
			
			case PlayerManager.DinosaurType.TRex:
				type = StickerType.TrexSticker;
			break;
			
			case PlayerManager.DinosaurType.Zupaysaurus:
				type = StickerType.ZupaSticker;
			break;
			
			default:
				Debug.LogError("No sticker for " + dinosaurType);
				return;
		}

		// The enum value is the list index, so StickerTextures must follow the enum order: TRex
		// maps to TrexSticker, 5, which needs at least six entries. An unmapped type or a short
		// list logs an error and leaves all stickers as they were.
		int index = (int)type;
		if(index >= StickerTextures.Count)
		{
			Debug.LogError("StickerTextures doesn't contain enough textures");
			return;
		}
		for(int i = 0; i < StickerTextures.Count; i++)
		{
			if(i == index)
			{
				StickerTextures[i].SetActive(true);
			}
			else
			{
				StickerTextures[i].SetActive(false);
			}
		}
	}
}
