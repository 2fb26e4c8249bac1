/*
 * Shows what a relic revolution needs: one target frame and up to five material frames, filled
 * from a revolution table row in which -1 marks an unused material slot. RefreshDisplay must be
 * called first, because it builds the frames once. It then takes one of two paths. The shop path
 * reads a shop index from the owner popup's PanelParam and shows the materials read-only. The
 * inventory path reads an item id, clears the relic controller's chosen materials and resets its
 * revolution state, then redraws. It also shows the diamond cost by rank and enables the button
 * only when every listed material is owned and diamonds suffice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelRelicRev : MonoBehaviour
{
    /// <summary>
    /// Supplies the PanelParam that RefreshDisplay reads: a shop index in shop layout, an item id
    /// in inventory layout.
    /// </summary>
    public PopupRelicDetail _owerPopup;

    public Button _btnRev;
    public Text _tRevCost;

    public Image _imgFrameRev;
    public Image[] _imgFrameMaterials;

    /// <summary>
    /// Built at runtime by RefreshDisplay; the two arrays below always hold five entries, one per
    /// slot image in _imgFrameMaterials.
    /// </summary>
    FrameRelic _frameRev;
    FrameRelic[] _frameMaterials;
    Text[] _tNumMaterials;

    /// <summary>
    /// Keeps the frame prefabs from being instantiated again on later RefreshDisplay calls.
    /// </summary>
    bool _isLoaded = false;

    void Awake()
    {
    }

    void Start()
    {
        // Removes earlier runtime listeners so a click runs only the handler added below.
        _btnRev.onClick.RemoveAllListeners();
        _btnRev.onClick.AddListener(() =>
        {
            uint revId = BTGameController.Instance.m_relicC.GetRevolutionTargetId();
            // An id of 0 means the controller has no revolution target, so the click does nothing.
            if (revId != 0)
            {
                BTItem target_item = BTGameController.Instance.m_relicC.GetData(revId);

                // Passes the target's table index, not its item id.
                PopupManager.Instance.Show(POPUP.RELIC_REVOLUTION, 0, target_item._index);
            }
        });
    }

    public void RefreshDisplay(bool isForShop)
    {
        // The first call needs at least five entries in _imgFrameMaterials, or the loop below
        // indexes past the array.
        if (false == _isLoaded)
        {
            GameObject frame_rev_go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
            frame_rev_go.transform.SetParent(_imgFrameRev.transform);
            // Resets scale to 1 because SetParent keeps the world transform by default, which can
            // leave a scale that differs from the slot's.
            frame_rev_go.transform.localScale = new Vector3(1f, 1f, 1f);
            Image img_rev = frame_rev_go.GetComponent<Image>();
            // Anchors from 0 to 1 with zero offsets stretch the frame to fill its slot image
            // exactly.
            img_rev.rectTransform.anchorMin = new Vector2(0, 0);
            img_rev.rectTransform.anchorMax = new Vector2(1, 1);
            img_rev.rectTransform.offsetMin = new Vector2(0, 0);
            img_rev.rectTransform.offsetMax = new Vector2(0, 0);
            _frameRev = frame_rev_go.GetComponent<FrameRelic>();

            _frameMaterials = new FrameRelic[5];
            _tNumMaterials = new Text[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject frame_go = Instantiate(Resources.Load("UI/Common/Frame Relic")) as GameObject;
                frame_go.transform.SetParent(_imgFrameMaterials[i].transform);
                frame_go.transform.localScale = new Vector3(1f, 1f, 1f);
                Image img = frame_go.GetComponent<Image>();
                img.rectTransform.anchorMin = new Vector2(0, 0);
                img.rectTransform.anchorMax = new Vector2(1, 1);
                img.rectTransform.offsetMin = new Vector2(0, 0);
                img.rectTransform.offsetMax = new Vector2(0, 0);
                _frameMaterials[i] = frame_go.GetComponent<FrameRelic>();
                // Count label for this slot, looked up under the slot image after the frame has
                // been added to it.
                _tNumMaterials[i] = _imgFrameMaterials[i].GetComponentInChildren<Text>();
            }

            _isLoaded = true;
        }

        if (isForShop)
        {
            // 상점 진열용 레이아웃일 때는
            PanelParam param = _owerPopup.GetComponent<PanelParam>();
            int shop_item_index = param.GetParamIndex();
            RefreshMaterialRelics_forShop(shop_item_index);
        }
        else
        {
            // 인벤토리 정보 갱신일 때는
            PanelParam param = _owerPopup.GetComponent<PanelParam>();

            uint item_id = param.GetParam();
            // Id 0 means no item is selected; the frames keep whatever they showed before.
            if (item_id == 0)
            {
                return;
            }

            // Clearing and resetting must come before RefreshMaterialRelics, which asks the
            // controller which owned copy serves as each material.
            BTGameController.Instance.m_relicC.ClearMaterial();
            BTGameController.Instance.m_relicC.ResetRevolution(item_id);
            RefreshMaterialRelics(item_id);
        }
    }

    public void RefreshMaterialRelics_forShop(int shopIndex)
    {
        // A null row means the shop item has no revolution data, so all material frames are
        // hidden.
        BT_DB.RevParam revInfo = BTDataManager.Instance.GetRevolutionRelicInfo(shopIndex);
        if (revInfo != null)
        {
            int revIndex = revInfo.RevIndex;

            for (int i = 0; i < 5; i++)
            {
                // Starts at -1 so a slot without a table value is hidden; for example Material0 =
                // 12 and Material1 = -1 show relic 12 in slot 0 and hide slot 1.
                int mtIndex = -1;
                if (i == 0)
                    mtIndex = revInfo.Material0;
                else if (i == 1)
                    mtIndex = revInfo.Material1;
                else if (i == 2)
                    mtIndex = revInfo.Material2;
                else if (i == 3)
                    mtIndex = revInfo.Material3;
                else if (i == 4)
                    mtIndex = revInfo.Material4;

                if (mtIndex != -1)
                {
                    _frameMaterials[i].gameObject.SetActive(true);
                    _tNumMaterials[i].gameObject.SetActive(true);

                    List<uint> relic_list = BTGameController.Instance.m_relicC.GetIdsFromIndex(mtIndex);
                    // Each material needs one copy, so owning three shows "3 / 1" and owning none
                    // shows "0 / 1".
                    _tNumMaterials[i].text = string.Format("{0} / 1", relic_list.Count);

                    if (0 == relic_list.Count)
                    {
                        // 없을 때 표시
                        _tNumMaterials[i].color = Color.red;
                        // Both branches show the material at reinforce 0 and differ only in label
                        // colour. The lambda captures the mtIndex declared inside this iteration,
                        // so each frame opens the spec of its own material.
                        _frameMaterials[i].Reset(mtIndex, 0, false, () =>
                        {
                            PopupManager.Instance.Show(POPUP.RELIC_SPEC, 0, mtIndex);
                        });
                    }
                    else
                    {
                        _tNumMaterials[i].color = Color.white;
                        _frameMaterials[i].Reset(mtIndex, 0, false, () =>
                        {
                            PopupManager.Instance.Show(POPUP.RELIC_SPEC, 0, mtIndex);
                        });
                    }
                }
                else
                {
                    _frameMaterials[i].gameObject.SetActive(false);
                    _tNumMaterials[i].gameObject.SetActive(false);
                }
            }

            // The target frame is passed true where the material frames here pass false, and its
            // click opens the target's spec.
            _frameRev.Reset(revIndex, 0, true, () =>
            {
                PopupManager.Instance.Show(POPUP.RELIC_SPEC, 0, revIndex);
            });
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                _frameMaterials[i].gameObject.SetActive(false);
            }
        }

        // The shop layout is view-only, so the revolution button is hidden.
        _btnRev.gameObject.SetActive(false);
    }

    public void RefreshMaterialRelics(uint itemId)
    {
        BTItem item = BTGameController.Instance.m_relicC.GetData(itemId);
        // Looked up by item id, then read as relic data for its table index.
        BTRelicData myRelic = item as BTRelicData;

        BT_DB.RelicParam r_info = BTDataManager.Instance.GetRelicInfo(myRelic._index);

        // The revolution row is keyed by the owned relic's table index, the same lookup the shop
        // path does with a shop index.
        BT_DB.RevParam revInfo = BTDataManager.Instance.GetRevolutionRelicInfo(myRelic._index);
        // Stays true only if a revolution row exists and every listed material has at least one
        // owned copy.
        bool is_prepared = true;
        if (revInfo != null)
        {
            int revIndex = revInfo.RevIndex;

            for (int i = 0; i < 5; i++)
            {
                int mtIndex = -1;
                if (i == 0)
                    mtIndex = revInfo.Material0;
                else if (i == 1)
                    mtIndex = revInfo.Material1;
                else if (i == 2)
                    mtIndex = revInfo.Material2;
                else if (i == 3)
                    mtIndex = revInfo.Material3;
                else if (i == 4)
                    mtIndex = revInfo.Material4;

                if (mtIndex != -1)
                {
                    _frameMaterials[i].gameObject.SetActive(true);
                    _tNumMaterials[i].gameObject.SetActive(true);

                    List<uint> relic_list = BTGameController.Instance.m_relicC.GetIdsFromIndex(mtIndex);
                    _tNumMaterials[i].text = string.Format("{0} / 1", relic_list.Count);

                    if (0 == relic_list.Count)
                    {
                        // 없을 때 표시
                        _tNumMaterials[i].color = Color.red;
                        _frameMaterials[i].Reset(mtIndex, 0, false, () =>
                        {
                            PopupManager.Instance.Show(POPUP.RELIC_SPEC, 0, mtIndex);
                        });
                        // A missing material blocks the revolution button below.
                        is_prepared = false;
                    }
                    else
                    {
                        // The controller picks which owned copy is used as this material; the
                        // frame shows that copy's reinforce value.
                        uint id = BTGameController.Instance.m_relicC.GetRevMaterialIdFromIndex(mtIndex);
                        _tNumMaterials[i].color = Color.white;

                        BTItem materialItem = BTGameController.Instance.m_relicC.GetData(id);
                        BTRelicData materialRelic = materialItem as BTRelicData;

                        int result_mtIndex = materialRelic._index;

                        _frameMaterials[i].Reset(mtIndex, materialRelic._reinforce.GetValue(), true, () =>
                        {
                            // Opens the change popup for the chosen copy's index; its callback
                            // reruns this method with the same itemId, so the frames redraw after
                            // a different copy is picked.
                            PopupManager.Instance.Show(POPUP.RELIC_REV_CHANGE, 0, result_mtIndex, () =>
                            {
                                RefreshMaterialRelics(itemId);
                            });
                        });
                    }
                }
                else
                {
                    _frameMaterials[i].gameObject.SetActive(false);
                    _tNumMaterials[i].gameObject.SetActive(false);
                }
            }

            _frameRev.Reset(revIndex, 0, true, () =>
            {
                PopupManager.Instance.Show(POPUP.RELIC_SPEC, 0, revIndex);
            });
        }
        else
        {
            // With no revolution row the material frames are hidden and the button is shown but
            // stays disabled.
            for (int i = 0; i < 5; i++)
            {
                _frameMaterials[i].gameObject.SetActive(false);
            }
            is_prepared = false;
        }

        _btnRev.gameObject.SetActive(true);

        // The cost comes from Defs.COST_REVOLUTION_RELIC indexed by the owned relic's rank.
        _tRevCost.text = string.Format("{0}", Defs.COST_REVOLUTION_RELIC[r_info.Rank]);
        // The button is enabled only when diamonds cover the cost and all materials are present.
        // Missing diamonds turn the cost red; missing materials disable the button but leave the
        // cost white.
        if (BTLocalUser.Instance.IsFullToken(TOKEN.DIAMOND, Defs.COST_REVOLUTION_RELIC[r_info.Rank]))
        {
            _tRevCost.color = Color.white;
            if (is_prepared)
            {
                _btnRev.interactable = true;
            }
            else
            {
                _btnRev.interactable = false;
            }
        }
        else
        {
            _btnRev.interactable = false;
            _tRevCost.color = Color.red;
        }
    }

}
