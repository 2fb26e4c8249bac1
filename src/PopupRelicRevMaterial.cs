/*
 * Fills a relic revolution popup with relic frames: a target relic, a pre-revolution relic and up
 * to five material relics. The first GoActive call instantiates one frame prefab under each of
 * seven holder images and caches their FrameRelic components, and later calls reuse them. Every
 * GoActive then passes the PanelParam index to RefreshMaterialRelics, which looks up revolution
 * data, shows or hides each material slot and binds each frame's click to a RELIC_SPEC popup for
 * its own index.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRelicRevMaterial : MonoBehaviour, IPopup
{
	public Image		_imgFrameRevTarget;
	public Image		_imgFrameRev;
	public Image[]		_imgFrameMaterials;
	/// <summary>
	/// Set once all seven frames exist, so repeated activations never instantiate duplicates.
	/// </summary>
	bool				_isLoaded = false;

	FrameRelic			_frameRevTarget;
	FrameRelic			_frameRev;
	FrameRelic[]		_frameMaterials;

	void Awake()
	{
	}

	public void GoActive()
	{
		if( !_isLoaded )
		{
			var obj = Instantiate( Resources.Load("UI/Common/Frame Relic") ) as GameObject;
			obj.transform.SetParent( _imgFrameRevTarget.transform );
			obj.transform.localScale = new Vector3( 1f, 1f, 1f );

			Image img = obj.GetComponent<Image>();
			// Corner anchors with zero offsets stretch the frame to exactly fill its holder image.
			img.rectTransform.anchorMin = new Vector2( 0f, 0f );
			img.rectTransform.anchorMax = new Vector2( 1f, 1f );
			img.rectTransform.offsetMin = new Vector2( 0f, 0f );
			img.rectTransform.offsetMax = new Vector2( 0f, 0f );

			_frameRevTarget = obj.GetComponent<FrameRelic>();

			var objRev = Instantiate( Resources.Load("UI/Common/Frame Relic") ) as GameObject;
			objRev.transform.SetParent( _imgFrameRev.transform );
			objRev.transform.localScale = new Vector3( 1f, 1f, 1f );

			Image imgRevBefore = objRev.GetComponent<Image>();
			imgRevBefore.rectTransform.anchorMin = new Vector2( 0f, 0f );
			imgRevBefore.rectTransform.anchorMax = new Vector2( 1f, 1f );
			imgRevBefore.rectTransform.offsetMin = new Vector2( 0f, 0f );
			imgRevBefore.rectTransform.offsetMax = new Vector2( 0f, 0f );

			_frameRev = objRev.GetComponent<FrameRelic>();

			// Five slots, matching Material0 to Material4; _imgFrameMaterials needs at least five
			// entries.
			_frameMaterials = new FrameRelic[5];
			for( int i=0; i<5; ++i )
			{
				var objMaterial = Instantiate( Resources.Load("UI/Common/Frame Relic") ) as GameObject;
				objMaterial.transform.SetParent( _imgFrameMaterials[i].transform );
				objMaterial.transform.localScale = new Vector3( 1f, 1f, 1f );

				Image imgMaterial = objMaterial.GetComponent<Image>();
				imgMaterial.rectTransform.anchorMin = new Vector2( 0f, 0f );
				imgMaterial.rectTransform.anchorMax = new Vector2( 1f, 1f );
				imgMaterial.rectTransform.offsetMin = new Vector2( 0f, 0f );
				imgMaterial.rectTransform.offsetMax = new Vector2( 0f, 0f );

				_frameMaterials[i] = objMaterial.GetComponent<FrameRelic>();
			}

			_isLoaded = true;
		}

		// Runs on every activation, so the frames follow the current parameter.
		PanelParam param = GetComponent<PanelParam>();
		int index = param.GetParamIndex();
		RefreshMaterialRelics( index );
	}

	/// <param name="action">can be null</param>
	public void GoActive( UnityEngine.Events.UnityAction action )
	{
	}

	public void RefreshMaterialRelics( int shopIndex )
	{
		// 유물 - 각성 시 재료 목록
		int revIndex = BTDataManager.Instance.GetRevBeforeIndex( shopIndex );
		// With no pre-revolution index the frames keep whatever they showed last.
		if( revIndex == -1 ) return;
		BT_DB.RevParam db = BTDataManager.Instance.GetRevolutionRelicInfo( revIndex );
		if( db != null )
		{
			for( int i=0; i<5; ++i )
			{
				// -1 marks an empty slot, which is hidden; with only Material0 and Material1 set,
				// slots 2 to 4 are hidden.
				int materialIndex = -1;
				if( i == 0 )				materialIndex = db.Material0;
				else if( i == 1 )			materialIndex = db.Material1;
				else if( i == 2 )			materialIndex = db.Material2;
				else if( i == 3 )			materialIndex = db.Material3;
				else if( i == 4 )			materialIndex = db.Material4;
				
				if( materialIndex != -1 )
				{
					_frameMaterials[i].gameObject.SetActive( true );
					// materialIndex is declared inside the loop, so each callback keeps its own
					// slot's value.
					_frameMaterials[i].Reset( ( materialIndex ), 0, false, delegate()
					{
						PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, materialIndex );
					});
				}
				else
				{
					_frameMaterials[i].gameObject.SetActive( false );
				}
			}

			_frameRevTarget.Reset( shopIndex, 0, true, delegate() 
			{
				PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, shopIndex );
			});
			_frameRev.Reset( revIndex, 0, true, delegate() 
			{
				PopupManager.Instance.Show( POPUP.RELIC_SPEC, 0, revIndex );
			});
		}
		else
		{
			// Only the materials are hidden; the target and rev frames stay as they were.
			for( int i=0; i<5; ++i )
			{
				_frameMaterials[i].gameObject.SetActive( false );
			}
		}
	}
}
