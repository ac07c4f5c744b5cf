/*
 * Runs one skill slot inside a WindowPlace container. It shows how many units of the slot's skill
 * the player owns and whether one is committed, and a click commits, buys or returns that unit.
 * All counts live in the PlayerInfo singleton's data, which keeps an owned count per skill (zoro,
 * nami, sanji) and a committed count (supporterZoro and so on). Selecting moves one unit from
 * owned to committed, unselecting moves the whole committed count back, and both then save the
 * data. Update re-reads both counts every frame, so the label, the selected mark and the button
 * state follow changes made elsewhere.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour {
    public WindowPlace container;
    public Skill skill;
    public SpriteRenderer spritePlus;
    public SpriteRenderer spriteSelected;
    public UITextMesh lbAmount;
    /// <summary>
    /// True while the player's level is below levelUnlockSkill; a disabled slot ignores clicks, and
    /// Update switches its button off.
    /// </summary>
    bool disable;
    private int levelUnlockSkill;
    SkillItemConfig _config;
    public bool selected;
    /// <summary>
    /// Owned, uncommitted count refreshed by Update each frame; OnClick uses it to choose between
    /// committing a unit and opening the buy popup.
    /// </summary>
    int number;
    int numberSupporter;
    void Start () {
        UpdateUI();
         int playerLevel = MonoSingleton<PlayerInfo>.Instance.mData.level;
        // Maps the skill to the player level it unlocks at; any skill not listed unlocks at 0 and
        // so is never locked. Example: a level 30 player gets ZORO (22) enabled and NAMI (37)
        // locked.
        switch (skill)
        {
            case Skill.ZORO:
                levelUnlockSkill = 22;
            
                break;
            case Skill.NAMI:
                levelUnlockSkill = 37;
                break;
            case Skill.SANJI:
                levelUnlockSkill = 96;
                break;
            case Skill.USOPP:
                levelUnlockSkill = 51;
                break;
            default:
                levelUnlockSkill = 0;
                break;
        }
        if (playerLevel >= levelUnlockSkill)
        { 
            disable = false;
        }
        else
        {
            disable = true;
        }
        // The plus marker is shown only on unlocked slots; Update can turn it on again once the
        // owned count reaches 0.
        spritePlus.gameObject.SetActive(!disable);
        selected = false;
	}

    /// <summary>
    /// Locked slots do nothing. An unselected slot commits one unit if any is owned, or otherwise
    /// opens the container's buy popup. A selected slot returns all its committed units.
    /// </summary>
    void OnClick() {
        if (!disable) {
            if (selected == false) {
                //select a item 
                if (number > 0) {
                    SelectSupporter();
                    spritePlus.gameObject.SetActive(!selected);
                }
                else {
                    //show to buy item
                    container.popupBuyItem.Show(skill, _config,delegate(bool success) {                      
                        // On success the slot is marked selected and SelectSupporter tries to
                        // commit one unit; if the owned count is still 0 it commits nothing, and
                        // UpdateUIWhenBuySucces then clears the flag again.
                        if (success) {
                            selected = true;
                            SelectSupporter();
                            UpdateUIWhenBuySucces();
                        }
                    });
                }
            }
            else {
                //UnSelect a item 
                UnSelectSupporter();
            }
        }
    }

    //return a item to menu
    private void UnSelectSupporter() {
        // Moves every committed unit back to owned and zeroes the committed count, e.g. zoro 2
        // with supporterZoro 1 becomes zoro 3 and supporterZoro 0; other skills change nothing.
        switch (skill) {
            case Skill.ZORO:
                MonoSingleton<PlayerInfo>.Instance.mData.zoro += MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro;
                MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro = 0;

                break;
            case Skill.NAMI:
                MonoSingleton<PlayerInfo>.Instance.mData.nami += MonoSingleton<PlayerInfo>.Instance.mData.supporterNami;
                MonoSingleton<PlayerInfo>.Instance.mData.supporterNami = 0;
                break;
            case Skill.SANJI:
                MonoSingleton<PlayerInfo>.Instance.mData.sanji += MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji;
                MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji = 0;
                break;
            default:
                break;
        }
        UpdateUIWhenBuySucces();
        MonoSingleton<PlayerInfo>.Instance.mData.Save();
    }

    //choose a item
    private void SelectSupporter() {
        // Commits exactly one unit: the committed count is set to 1, not incremented, and
        // subtracted from owned, so zoro 3 becomes zoro 2 with supporterZoro 1; with no owned unit
        // nothing changes.
        switch (skill) {
            case Skill.ZORO:
                    if (MonoSingleton<PlayerInfo>.Instance.mData.zoro >= 1) {
                        MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro = 1;
                        MonoSingleton<PlayerInfo>.Instance.mData.zoro -= MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro;
                    }  
                break;
            case Skill.NAMI:
                if (MonoSingleton<PlayerInfo>.Instance.mData.nami >= 1) {
                    MonoSingleton<PlayerInfo>.Instance.mData.supporterNami = 1;
                    MonoSingleton<PlayerInfo>.Instance.mData.nami -= MonoSingleton<PlayerInfo>.Instance.mData.supporterNami;
                }
                break;
            case Skill.SANJI:
                if (MonoSingleton<PlayerInfo>.Instance.mData.sanji >= 1) {
                    MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji = 1;
                    MonoSingleton<PlayerInfo>.Instance.mData.sanji -= MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji;
                }
                break;

            default:
                break;
        }
        UpdateUIWhenBuySucces();
        MonoSingleton<PlayerInfo>.Instance.mData.Save();
    }

    // update Ui when buying sucsses
    public void UpdateUIWhenBuySucces() {
        // The container's ITEMS must hold this skill, or the dictionary lookup throws; the config
        // is kept for the buy popup.
        _config = container.ITEMS[skill];
        numberSupporter = skill == Skill.ZORO ? MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro :
                    ((skill == Skill.NAMI) ? MonoSingleton<PlayerInfo>.Instance.mData.supporterNami :
                    (skill == Skill.SANJI ? MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji : 0));
        // A committed count above 0 is what marks the slot selected; the label text comes from
        // number, the owned count read by the last Update.
        if (numberSupporter > 0) {
            lbAmount.gameObject.SetActive(true);
            lbAmount.SetText("x " + number);
            selected = true;
            spriteSelected.gameObject.SetActive(selected);
        }
        else {
            selected = false;
            spriteSelected.gameObject.SetActive(selected);
        }
    }

    //update UI (Amount +selected)
    public void UpdateUI() {
        _config = container.ITEMS[skill];
        // Adds owned and committed units, so a slot whose only unit is committed (zoro 0,
        // supporterZoro 1 gives 1) still counts as owned and hides the plus sprite.
        int owned = skill == Skill.ZORO ? MonoSingleton<PlayerInfo>.Instance.mData.zoro + MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro :
                    ((skill == Skill.NAMI) ? MonoSingleton<PlayerInfo>.Instance.mData.nami + MonoSingleton<PlayerInfo>.Instance.mData.supporterNami :
                    (skill == Skill.SANJI ? MonoSingleton<PlayerInfo>.Instance.mData.sanji + MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji : 0));
        if (owned > 0) {
            lbAmount.gameObject.SetActive(true);
            lbAmount.SetText("x " + number);
            spriteSelected.gameObject.SetActive(selected);
            // This toggles the plus sprite's renderer, while Start and Update toggle its
            // GameObject; both must be on for it to show.
            spritePlus.enabled = false;
        }
        else {
            spritePlus.enabled = true;
            lbAmount.gameObject.SetActive(false);
            spriteSelected.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Polls the player data every frame rather than reacting to events, so purchases and
    /// selections made by other code show up here without a call.
    /// </summary>
    void Update() {
        numberSupporter = skill == Skill.ZORO ? MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro :
                            ((skill == Skill.NAMI) ? MonoSingleton<PlayerInfo>.Instance.mData.supporterNami :
                            (skill == Skill.SANJI ? MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji : 0));
        number = skill == Skill.ZORO ? MonoSingleton<PlayerInfo>.Instance.mData.zoro :
                    ((skill == Skill.NAMI) ? MonoSingleton<PlayerInfo>.Instance.mData.nami :
                    (skill == Skill.SANJI ? MonoSingleton<PlayerInfo>.Instance.mData.sanji : 0));
        lbAmount.SetText("x " + number);
        if (numberSupporter <= 0)
        {
            selected = false;
            spriteSelected.gameObject.SetActive(selected);
        }
        //Check level
        if (MonoSingleton<PlayerInfo>.Instance.mData.level >= levelUnlockSkill)
        {
            disable = false;
        }
        else
        {
            disable = true;
            UpdateUI();
        }

        // disable/enable button
        if (disable)
        {
            // UIImageButton must sit on this same GameObject, or GetComponent returns null and
            // this line throws.
            this.gameObject.transform.GetComponent<UIImageButton>().isEnabled= false;
        }else
        {
            this.gameObject.transform.GetComponent<UIImageButton>().isEnabled = true;
            // An unlocked slot with nothing owned shows the plus marker, and a click then leads to
            // the buy popup.
            if (number <= 0)
            {
                spritePlus.gameObject.SetActive(true);
            }
        }
    }
}
