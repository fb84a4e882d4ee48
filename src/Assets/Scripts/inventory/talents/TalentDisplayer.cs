/*
 * Shows one talent of the selected warrior: its icon, a "level/max" counter, hover panels, and a
 * locked, maxed or normal border. Each LateUpdate relinks the talent, spreads an upgrade refresh
 * to every displayer, and with a gamepad drives the selection highlight, the hover panels, the
 * A-button hint and the A press. openTalentLevelDetail opens the shared level-up panel only if the
 * warrior has talent points and can upgrade this talent.
 */
using UnityEngine;
using UnityEngine.UI;

using InControl;

public class TalentDisplayer : ButtonMenuSelectable
{
	public Image talentImage;
	public Text talentPointsText;
	public GameObject greyItImage;
	public GameObject lockImage;
	public Image circleBorder;
	public Button upButton;
	public GameObject hoverContainer;
	public TalentHover talentHover;
	bool needDisplayTalentHoverLevelUp;
	public TalentHover talentHoverLevelUp;
	public GameObject talentSelected;
	public TalentLevelDetail talentLevelDetail;

	/// <summary>
	/// -1 means no talent is linked yet.
	/// </summary>
	int linkedTalentId = -1;
	/// <summary>
	/// Shared by all displayers: the first one that sees the upgrade flag in a frame records the
	/// frame and clears the flag, and the rest match the same frame and refresh too.
	/// </summary>
	static int talentUpgradedFrame = -1;

	void Start()
	{
		// Runs the ButtonMenuSelectable start logic, then caches the player model's shared
		// level-up panel.
		base.Start();
		talentLevelDetail = PlayerModel.Instance.equipmentMain.talentLevelDetail;
	}

	void Update()
	{
	}

	void LateUpdate()
	{
		base.LateUpdate();
		if (linkedTalentId != -1)
		{
			// LoadForTalentId returns early for the same id, so calling it each frame costs
			// little.
			this.LoadForTalentId(linkedTalentId);
		}
		if (talentLevelDetail.talentUpgraded || talentUpgradedFrame == Time.frameCount)
		{
			talentUpgradedFrame = Time.frameCount;
			this.talentHover.forceRefresh = true;
			refresh();
			talentLevelDetail.talentUpgraded = false;
		}

		if(DevUtils.hasAGamePad() && this.gameObject.activeInHierarchy)
		{
			// The parent menu's selection and element count are refreshed before isSelected is
			// read below.
			GetComponentInParent<MenuWithSelectableElements>().refreshSelectedElement();
			GetComponentInParent<MenuWithSelectableElements>().ReloadNumberOfElements();

			talentSelected.SetActive(isSelected);
			if (isSelected)
				Hover();
			else
			    ExitHover ();

			if (isSelected)
			{
				// The A hint uses the same two checks that openTalentLevelDetail enforces.
				if (EquipmentMain.selectedWarrior.talentPoints > 0
				    && EquipmentMain.selectedWarrior.canUpgradeTalent(linkedTalentId))
					PlayerModel.Instance.equipmentMain.talentPanel.buttonAForInfo.gameObject.SetActive(true);
				else
					PlayerModel.Instance.equipmentMain.talentPanel.buttonAForInfo.gameObject.SetActive(false);
			}
			if(PlayerBindings.Instance.bindings.A.WasPressed)
			{
				// A is ignored while the level-up panel is already open.
				if (isSelected && !talentLevelDetail.gameObject.activeInHierarchy)
				{
					validateAction();
				}
			}
		}
	}

	override
	public void validateAction()
	{
		this.openTalentLevelDetail();
	}

	public void Hover()
	{
		// The up arrow appears only for talents that are below max level and upgradable.
		if(!EquipmentMain.selectedWarrior.isTalentLevelMax(linkedTalentId) && EquipmentMain.selectedWarrior.canUpgradeTalent(linkedTalentId))
		    this.upButton.gameObject.SetActive(true);
		
		this.talentHover.gameObject.SetActive(true);
		this.hoverContainer.gameObject.transform.SetParent(transform.parent.parent);

		if (needDisplayTalentHoverLevelUp)
		{
			// The next-level preview appears only when refresh prepared one.
			this.talentHoverLevelUp.gameObject.SetActive(true);
		}
	}

	public void ExitHover()
	{
		this.upButton.gameObject.SetActive(false);
		this.talentHover.gameObject.SetActive(false);
		this.talentHoverLevelUp.gameObject.SetActive(false);
	}

	public void openTalentLevelDetail()
	{
		//si le héros n'a pas assez de point de talent on ouvre pas le menu de montée de niveau de talent.
		if (EquipmentMain.selectedWarrior.talentPoints < 1)
		{
			return;
		}

		//si le héros n'a pas un autre talent a un niveau requis on ne peut pas monter ce talent on n'ouvre pas le menu de montée de talent.
		if (!EquipmentMain.selectedWarrior.canUpgradeTalent(linkedTalentId))
		{
			return;
		}


		talentLevelDetail.linkedTalentId = this.linkedTalentId;
		// The panel records which menu slot opened it.
		talentLevelDetail.selectedTalentIndex = this.transform.GetComponentInParent<MenuWithSelectableElements>().currentSelectedItem;
		talentLevelDetail.refresh();
		talentLevelDetail.gameObject.SetActive(true);
	}

	public int LoadedTalentId()
	{
		return this.linkedTalentId;
	}

	public void LoadForTalentId(int talentId)
	{
		// Skipping the same id avoids rebuilding the display every frame.
		if (this.linkedTalentId == talentId)
			return;
		this.linkedTalentId = talentId;
		this.refresh();
	}

	public void refresh()
	{
		Debug.Log("refresh talent");

		Warrior w = EquipmentMain.selectedWarrior;

		// With no selected warrior, a test warrior is created and stored globally, so later reads
		// see it too.
		if (w == null) {
			w = LevelDesignTestHelper.fakeWarriorForSkillTree ();
			EquipmentMain.selectedWarrior = w;
		}

		Talent t = GameModel.Instance.getTalentWithId(linkedTalentId);

		Sprite sprite = SpriteCacheGetter.GetSpriteCache().GetSprite(t.getPicturePath());
		// A missing sprite is logged, but the null sprite is still assigned.
		if(sprite == null)
			Debug.LogError("impossible to find image : " + t.getPicturePath());
		
		this.talentImage.sprite = sprite;
		
		TalentLevel talentLevel = EquipmentMain.selectedWarrior.getTalentLevelOfTalent(linkedTalentId);
		
		int currrentLevel = 0;
		
		if (talentLevel != null)
		{
			// A warrior with no TalentLevel entry for this talent is shown at level 0.
			currrentLevel  = EquipmentMain.selectedWarrior.getTalentLevelOfTalent(linkedTalentId).level;
		}
		
		this.talentHover.loadTalentHover(linkedTalentId, currrentLevel);

		this.talentPointsText.text = currrentLevel.ToString() + "/" + t.nbLevel.ToString();

		this.needDisplayTalentHoverLevelUp = false;
		// The preview shows only for levels 1 to nbLevel-1; e.g. with nbLevel 3, level 1 previews
		// 2, level 2 previews 3, and levels 0 and 3 show none.
		if(currrentLevel > 0 && currrentLevel < t.nbLevel)
		{
			this.talentHoverLevelUp.loadTalentHover(linkedTalentId, currrentLevel + 1);
			this.needDisplayTalentHoverLevelUp = true;
		}

		// Three states: a talent that is not upgradable and not maxed gets the lock, grey overlay
		// and grey border; a maxed talent gets the gold border; any other talent gets the normal
		// border.
		if (!w.canUpgradeTalent(t.talentId) && !w.isTalentLevelMax(t.talentId))
		{
			this.lockImage.SetActive(true);
			this.greyItImage.SetActive(true);
			circleBorder.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/spell_circle_grey");

		}
		else if (w.isTalentLevelMax(t.talentId))
		{
			this.lockImage.SetActive(false);
			this.greyItImage.SetActive(false);
			circleBorder.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/spell_circle_gold"); 
		}
        else
		{
			this.lockImage.SetActive(false);
			this.greyItImage.SetActive(false);
			circleBorder.sprite = SpriteCacheGetter.GetSpriteCache().GetSprite("sprites/fight/UI/spell_circle_border");
		}
	}
}
