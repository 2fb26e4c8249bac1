/*
 * Shows what a revolution needs: the resulting minion, the minion it evolves from, and up to five
 * material minions. Frames are built from the Resources prefab only on the first GoActive. Every
 * open then calls RefreshMaterialMinions with the index from PanelParam. That method looks up the
 * previous form of the given index and reads its revolution row. Each frame is then set to open
 * the spec popup for its own minion when tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMinionRevMaterial : MonoBehaviour, IPopup
{

    public Image _imgFrameRevTarget;
    public Image _imgFrameRev;
    public Image[] _imgFrameMaterials;
    bool _isLoaded;
    FrameMinion _frameRevTarget;
    FrameMinion _frameRev;
    FrameMinion[] _frameMaterials;

    void Awake()
    {

    }

    public void GoActive()
    {
        // _isLoaded starts false by default, so the first open builds seven frames and later opens
        // reuse them.
        if (_isLoaded == false)
        {
           
            GameObject objRevTarget = GameObject.Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
           
            objRevTarget.transform.SetParent(_imgFrameRevTarget.transform);
            objRevTarget.transform.localScale = new Vector3(1f, 1f, 1f);
            Image imgBack = objRevTarget.GetComponent<Image>();
            imgBack.rectTransform.anchorMin = new Vector2(0f, 0f);
            imgBack.rectTransform.anchorMax = new Vector2(1f, 1f);
            imgBack.rectTransform.offsetMin = new Vector2(0f, 0f);
            imgBack.rectTransform.offsetMax = new Vector2(0f, 0f);
            _frameRevTarget = objRevTarget.GetComponent<FrameMinion>();

            GameObject objRev = GameObject.Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
            objRev.transform.SetParent(_imgFrameRev.transform);
            objRev.transform.localScale = new Vector3(1f, 1f, 1f);
            Image imgRev = objRev.GetComponent<Image>();
            imgRev.rectTransform.anchorMin = new Vector2(0f, 0f);
            imgRev.rectTransform.anchorMax = new Vector2(1f, 1f);
            imgRev.rectTransform.offsetMin = new Vector2(0f, 0f);
            imgRev.rectTransform.offsetMax = new Vector2(0f, 0f);
            _frameRev = objRev.GetComponent<FrameMinion>();

            // _imgFrameMaterials must have at least five entries, one per material slot.
            _frameMaterials = new FrameMinion[5];
            for (int i = 0; i < 5; ++i)
            {
                GameObject objMaterial = GameObject.Instantiate(Resources.Load("UI/Common/Frame Minion")) as GameObject;
                objMaterial.transform.SetParent(_imgFrameMaterials[i].transform);
                objMaterial.transform.localScale = new Vector3(1f, 1f, 1f);
                Image imgMaterial = objMaterial.GetComponent<Image>();
                imgMaterial.rectTransform.anchorMin = new Vector2(0f, 0f);
                imgMaterial.rectTransform.anchorMax = new Vector2(1f, 1f);
                imgMaterial.rectTransform.offsetMin = new Vector2(0f, 0f);
                imgMaterial.rectTransform.offsetMax = new Vector2(0f, 0f);
                _frameMaterials[i] = objMaterial.GetComponent<FrameMinion>();
            }
            _isLoaded = true;

        }

        PanelParam param = GetComponent<PanelParam>();
        int index = param.GetParamIndex();

        RefreshMaterialMinions(index);

       
    }

    public void GoActive(UnityEngine.Events.UnityAction action)
    {
        
    }

    /// <summary>
    /// shopIndex is the minion after revolution, and GetRevMinionBeforeIndex maps it back to its
    /// source. A result of -1 returns early, and the frames keep whatever they showed last.
    /// </summary>
    public void RefreshMaterialMinions(int shopIndex)
    {
       
        int revBeforeIndex = BTDataManager.Instance.GetRevMinionBeforeIndex(shopIndex);
        if(revBeforeIndex == -1)
        {
            return;
        }
        // The revolution row is looked up by the source index, not by shopIndex.
        BT_DB.RevParam revParam = BTDataManager.Instance.GetRevolutionMinionInfo(revBeforeIndex);
        
        if (revParam != null)
        {
            for(int i = 0; i < 5; i++)
            {
                // Slots 0 to 4 read Material0 to Material4 in order, and a value of -1 hides that
                // slot.
                int materialIndex = -1;
                if (i == 0)
                {
                    materialIndex = revParam.Material0;

                }
                else if (i == 1)
                {
                    materialIndex = revParam.Material1;
                }
                else if (i == 2)
                {
                    materialIndex = revParam.Material2;

                }
                else if (i == 3)
                {
                    materialIndex = revParam.Material3;
                }
                else if (i == 4)
                {
                    materialIndex = revParam.Material4;
                }

                if (materialIndex != -1)
                {
                    _frameMaterials[i].gameObject.SetActive(true);
                    // The local copy makes each tap handler open the spec of its own slot's
                    // material.
                    int myIndex = materialIndex;
                    _frameMaterials[i].Reset(materialIndex, 0, false, delegate
                    {
                        PopupManager.Instance.Show(POPUP.MINION_SPEC, 0, myIndex);
                    });
                }
                else
                {
                    _frameMaterials[i].gameObject.SetActive(false);
                }
            }
            // The target and source frames are updated only when the row exists.
            _frameRevTarget.Reset(shopIndex, 0, true, delegate
            {
                PopupManager.Instance.Show(POPUP.MINION_SPEC, 0, shopIndex);
            });
            _frameRev.Reset(revBeforeIndex ,0, true, delegate
            {
                PopupManager.Instance.Show(POPUP.MINION_SPEC, 0, revBeforeIndex);
            });
        }
        else
        {
            // A missing row hides all five material frames but leaves the target and source frames
            // unchanged.
            for (int i = 0; i < 5; ++i)
            {
                _frameMaterials[i].gameObject.SetActive(false);
            }
        }
    }
}
