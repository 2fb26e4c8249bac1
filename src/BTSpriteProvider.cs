using UnityEngine;

/// <summary>
/// Icon tables for the UI, filled in the scene. Each array is indexed by the matching game index
/// (magic, minion, quest, relic rank, relic, shop item, attack kind, TOKEN).
/// </summary>
public class BTSpriteProvider : MonoBehaviour
{
	public Sprite[] _iconMagic;
	public Sprite[] _iconMagicDisable;
	public Sprite[] _iconMinions;
	public Sprite[] _iconQuests;
	public Sprite[] _iconQuestsDisable;
	public Sprite[] _iconRanks;
	public Sprite[] _iconRelics;
	public Sprite[] _iconShop;
	public Sprite[] _iconSpec;
	public Sprite[] _iconTokens;

	public Sprite _iconAtkPhysic;
	public Sprite _iconAtkMagic;
}
