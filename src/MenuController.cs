/*
 * Builds the level-select menu. CreateLevelButtons makes one LvlButton per level up to
 * StaticData.MaxLevel and groups them into grid blocks of CountInGroup, with only the first block
 * visible. Swipe pages between blocks and enables or disables the forward and back buttons.
 * OpenLevels makes the reached levels clickable, giving them completed or opened sprites.
 * ClearMissionButtons destroys the created blocks and empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MenuController : MonoBehaviour {
    public Sprite lvl_opened;
    public Sprite lvl_completed;

    public RectTransform Levels;
    public LvlButton PrefabBtn;
    public GridLayoutGroup PrefabBlock;
    public List<LvlButton> lvl_buttons;

    public Button Forw;
    public Button Prew;

    [SerializeField]
    private bool openAllLevels;

    float Spacing;
    float[] buttonXposs;

    public List<GameObject> Blocks;
    public int currentBlock;

    GridLayoutGroup GLG_Block;
    [Header("CountLevels = StaticData.Maxlevel")]
    public int CountLevels;
    public int CountInGroup = 15; // 15 - количество уровней, котоерые находятся в одной группе 

    void Awake()
    {
        StaticData.Init();
    }


    public void CreateLevelButtons()
    {
        CountLevels = StaticData.MaxLevel;
        Forw.interactable = true;
        Prew.interactable = false;
        currentBlock = 0;

        lvl_buttons = new List<LvlButton>();

        GLG_Block = Instantiate(PrefabBlock);
        GLG_Block.transform.SetParent(Levels);
        GLG_Block.transform.localScale = Vector3.one;
        GLG_Block.name = "Block_1";
        GLG_Block.gameObject.SetActive(true);
        Blocks.Add(GLG_Block.gameObject);

        GridLayoutGroup LevelsGLG = Levels.GetComponent<GridLayoutGroup>();
        Spacing = LevelsGLG.spacing.x;
        // Half the grid's horizontal spacing becomes left and right padding: spacing 40 gives 20
        // on each side.
        LevelsGLG.padding.left = (int)Spacing / 2;
        LevelsGLG.padding.right = (int)Spacing / 2;

        int gropCount = 1;
        for (int i = 1; i <= CountLevels; i++)
        {
            LvlButton Lvl = Instantiate(PrefabBtn);
            Lvl.transform.SetParent(GLG_Block.transform);
            Lvl.transform.localScale = Vector3.one;
            // Set gives the button its number and click listener, which stores the level and loads
            // the game scene.
            Lvl.Set(i);

            // Each button is parented before this check, so level 15 fills block 1 and level 16
            // starts block 2. With 30 levels and 15 per group there are two blocks, and level 30
            // does not open an empty third.
            if (i % CountInGroup == 0 && i != CountLevels)
            {
                gropCount += 1;
                GLG_Block = Instantiate(PrefabBlock);
                GLG_Block.transform.SetParent(Levels);
                GLG_Block.transform.localScale = Vector3.one;
                GLG_Block.name = "Block_" + gropCount;
                GLG_Block.gameObject.SetActive(false);
                Blocks.Add(GLG_Block.gameObject);
            }

            lvl_buttons.Add(Lvl);
        }
    }

    public void ClearMissionButtons()
    {
        foreach (LvlButton BTN in lvl_buttons)
        {
            DestroyImmediate(BTN);
        }
        lvl_buttons.Clear();

        foreach (GameObject block in Blocks)
        {
            DestroyImmediate(block);
        }
        Blocks.Clear();
    }

    public void Swipe(int dir)
    {
        currentBlock += dir;
        // Moving forward past the last block wraps to the first: with 3 blocks, 2 + 1 = 3 and 3 %
        // 3 = 0.
        currentBlock = currentBlock % Blocks.Count;
        foreach (GameObject block in Blocks)
        {
            block.SetActive(false);
        }
        Blocks[currentBlock].SetActive(true);
        // Back is disabled on the first block and Forward on the last.
        Prew.interactable = (currentBlock == 0) ? false : true;
        Forw.interactable = (currentBlock == Blocks.Count - 1) ? false : true;
    }

    public void OpenLevels()
    {
        int count;
        // Without openAllLevels, levels below HigestLevel get the completed sprite. HigestLevel 4
        // marks levels 1–3 (indices 0–2) as completed and level 4 (index 3) as opened.
        if (openAllLevels)
            count = CountLevels;
        else
            count = StaticData.HigestLevel - 1;

        for (int i = 0; i < count; i++)
        {
            lvl_buttons[i].btn.interactable = true;
            lvl_buttons[i].GetComponent<Image>().sprite = lvl_completed;
        }
        // HigestLevel is 1-based and the list 0-based, hence the -1. HigestLevel must lie between
        // 1 and the number of buttons, and this level always ends up with the opened sprite.
        lvl_buttons[StaticData.HigestLevel - 1].btn.interactable = true;
        lvl_buttons[StaticData.HigestLevel - 1].GetComponent<Image>().sprite = lvl_opened;
    }

    public void LoadLevel(int lvl)
    {
        StaticData.MissionLevel = lvl;
        Loading.LoadLevel("game");
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
}
