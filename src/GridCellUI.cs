/*
 * One clickable cell of a HackingGame grid. Setup stores the cell's coordinates and the engine,
 * shows the value as text, and shows a sprite looked up from the first HexSpriteMap in the scene,
 * then wires the button. On a click the cell asks the engine to accept the selection. Only if the
 * engine accepts does the cell disable its button and fade its image to 25% alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GridCellUI : MonoBehaviour
{
    [Header("Visual Components")]
    [SerializeField] private Image cellImageDisplay;
    [SerializeField] private TMP_Text backupText;

    private int cellX, cellY;
    private HackingGame engine;

    public void Setup(int x, int y, string value, HackingGame gameEngine)
    {
        cellX = x;
        cellY = y;
        engine = gameEngine;

        if (backupText != null) backupText.text = value;

        HexSpriteMap spriteMap = FindFirstObjectByType<HexSpriteMap>();
        if (spriteMap != null && cellImageDisplay != null)
        {
            cellImageDisplay.sprite = spriteMap.GetSpriteForCode(value);
        }

        GetComponent<Button>().onClick.AddListener(OnCellClicked);
    }

    private void OnCellClicked()
    {
        if (engine.TrySelectCell(cellX, cellY))
        {
            GetComponent<Button>().interactable = false;
            if (cellImageDisplay != null)
                cellImageDisplay.color = new Color(cellImageDisplay.color.r,
                                                 cellImageDisplay.color.g,
                                                 cellImageDisplay.color.b,
                                                 0.25f);
        }
    }
}
