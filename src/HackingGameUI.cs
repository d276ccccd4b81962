/*
 * Draws the state the HackingGame engine pushes to it: the cell grid under gridParent, the target
 * queue under queueParent, a highlight bar over the active row or column, the round timer bar, the
 * match clock text and a running reward label. A round change goes through a coroutine that first
 * shows transitionSprite on every target node and cell, waits a quarter second, then builds the
 * real cells and target nodes. Cells are rebuilt by destroying every child of gridParent except
 * the highlight bar and instantiating cellPrefab row by row; the bar is then made the last sibling
 * so it draws over the cells. Sprites come from HexSpriteMap, fetched from the same object when
 * none is assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HackingGameUI : MonoBehaviour
{
    [Header("Core References")]
    [SerializeField] private HackingGame engine;
    [SerializeField] private GameObject cellPrefab;
    [SerializeField] private Transform gridParent;

    public TMP_Text AwardsText;
    /// <summary>
    /// Sum of the rewards shown since the last enable; Awake and OnEnable reset it.
    /// </summary>
    private float totalEarned;

    [SerializeField] private HexSpriteMap spriteMap;

    [Header("Target Tracking Elements")]
    [SerializeField] private Transform queueParent;
    [SerializeField] private GameObject queueTextPrefab;

    [Header("Visual Selection Highlight Frame")]
    [SerializeField] private RectTransform highlightBar;

    [Header("Arcade Dash Tickers")]
    [SerializeField] private TMP_Text matchTimerDisplay;

    [Header("Round Timer Progress Bar")]
    [SerializeField] private Slider roundTimerSlider;

    public void Awake()
    {
        totalEarned = 0f;
    }
    public void OnEnable()
    {
        totalEarned = 0f;
        AwardsText.text = "";
    }
    public void ShowReward(float amount)
    {
        totalEarned += amount;
        if (AwardsText != null)
        {
            // N0 formats with group separators and no decimals, so 30000 shows as +$30,000 under a
            // culture that groups with commas.
            AwardsText.text = "+$" + amount.ToString("N0") + "\nTotal: $" + totalEarned.ToString("N0");
        }
        
    }
    public void GenerateVisualGrid(string[,] matrix, int width, int height)
    {
        // Destroy takes effect at the end of the frame, so old and new cells sit under gridParent
        // together until then.
        foreach (Transform child in gridParent)
        {
            if (child != highlightBar) 
            {
                Destroy(child.gameObject);
            }
        }

        // With y outer and x inner, child order runs row by row, which the row and column math in
        // MoveHighlightLine relies on.
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                GameObject newCell = Instantiate(cellPrefab, gridParent);
                GridCellUI cellUI = newCell.GetComponent<GridCellUI>();
                cellUI.Setup(x, y, matrix[x, y], engine);
            }
        }

        if (highlightBar != null)
        {
            highlightBar.SetAsLastSibling();
        }

    }

    public void UpdateRoundTimerBar(float currentRoundTime, float maxRoundTime)
    {
        if (roundTimerSlider != null)
        {
            roundTimerSlider.maxValue = maxRoundTime;
            // Shows elapsed time, so the bar fills as the round runs out: with maxRoundTime 30 and
            // 12 seconds left the value is 18.
            roundTimerSlider.value = maxRoundTime - currentRoundTime;
        }
    }

    public void UpdateProgressiveTargetUI(List<string> fullSequence, int currentBufferCount)
    {
        // Falls back to a HexSpriteMap on this object the first time one is needed.
        if (spriteMap == null) spriteMap = GetComponent<HexSpriteMap>();
        DrawTargetNodes(fullSequence, currentBufferCount);
    }

    public void TriggerRoundChangeTransition(List<string> fullSequence, int currentBufferCount, string[,] matrixData, int width, int height)
    {
        if (spriteMap == null) spriteMap = GetComponent<HexSpriteMap>();
        // The coroutine finishes over later frames, so right after this call the grid still holds
        // placeholders.
        StartCoroutine(PlayTransitionThenDraw(fullSequence, currentBufferCount, matrixData, width, height));
    }

    // Replaces both grid cells AND queue targets with placeholders
    private IEnumerator PlayTransitionThenDraw(List<string> fullSequence, int currentBufferCount, string[,] matrixData, int width, int height)
    {
        // 1. Instantly change targets to the transition sprite
        foreach (Transform child in queueParent) Destroy(child.gameObject);
        for (int i = 0; i < fullSequence.Count; i++)
        {
            TargetNodeUI qNode = Instantiate(queueTextPrefab, queueParent).GetComponent<TargetNodeUI>();
            if (qNode != null) qNode.SetNodeSprite(spriteMap.transitionSprite, Color.white, false);
        }

        // 2. Change visual matrix tokens to the transition sprite
        foreach (Transform child in gridParent)
        {
            if (child != highlightBar) Destroy(child.gameObject);
        }

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                GameObject newCell = Instantiate(cellPrefab, gridParent);
                // Placeholder cells get no Setup call and their buttons are disabled, so they
                // cannot be clicked during the transition.
                newCell.GetComponent<Button>().interactable = false;
                if (newCell.GetComponent<GridCellUI>() != null)
                {
                    // The first Image found, which may be on the cell root itself, takes the
                    // transition sprite.
                    Image img = newCell.GetComponentInChildren<Image>();
                    if (img != null) img.sprite = spriteMap.transitionSprite;
                }
            }
        }

        if (highlightBar != null) highlightBar.SetAsLastSibling();

        // 3. Hold transition graphics for 0.25 seconds
        yield return new WaitForSeconds(0.25f);

        // 4. Paint actual hex codes under the animations
        foreach (Transform child in gridParent)
        {
            if (child != highlightBar) Destroy(child.gameObject);
        }

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                GameObject newCell = Instantiate(cellPrefab, gridParent);
                GridCellUI cellUI = newCell.GetComponent<GridCellUI>();
                cellUI.Setup(x, y, matrixData[x, y], engine);
            }
        }

        if (highlightBar != null) highlightBar.SetAsLastSibling();

        DrawTargetNodes(fullSequence, currentBufferCount);
    }

    /// <summary>
    /// Queue-only variant of the transition: blanks the target nodes to transitionSprite, waits a
    /// quarter second, then draws the real nodes and leaves the grid untouched.
    /// </summary>
    private IEnumerator PlayTransitionThenDraw(List<string> fullSequence, int currentBufferCount)
    {
        // 1. Instantly change targets to the transition sprite
        foreach (Transform child in queueParent) Destroy(child.gameObject);
        for (int i = 0; i < fullSequence.Count; i++)
        {
            TargetNodeUI qNode = Instantiate(queueTextPrefab, queueParent).GetComponent<TargetNodeUI>();
            if (qNode != null) qNode.SetNodeSprite(spriteMap.transitionSprite, Color.white, false);
        }

        // 2. Hold transition graphics for 0.25 seconds
        yield return new WaitForSeconds(0.25f);

        // 3. Paint actual hex codes under the animations
        DrawTargetNodes(fullSequence, currentBufferCount);
    }


    /// <summary>
    /// Rebuilds every queue node from scratch. With five targets and two picks, nodes 0 and 1 show
    /// their codes dimmed to 0.3 alpha, node 2 shows its code in cyan and pulses, and nodes 3 and 4
    /// show the hidden placeholder at 0.15 alpha.
    /// </summary>
    private void DrawTargetNodes(List<string> fullSequence, int currentBufferCount)
    {
        foreach (Transform child in queueParent) Destroy(child.gameObject);

        for (int i = 0; i < fullSequence.Count; i++)
        {
            TargetNodeUI nodeUI = Instantiate(queueTextPrefab, queueParent).GetComponent<TargetNodeUI>();

            if (nodeUI == null) continue;

            if (i < currentBufferCount)
            {
                nodeUI.SetNodeSprite(spriteMap.GetSpriteForCode(fullSequence[i]), new Color(1f, 1f, 1f, 0.3f), false);
            }
            else if (i == currentBufferCount)
            {
                nodeUI.SetNodeSprite(spriteMap.GetSpriteForCode(fullSequence[i]), Color.cyan, true);
            }
            else
            {
                nodeUI.SetNodeSprite(spriteMap.hiddenPlaceholderSprite, new Color(1f, 1f, 1f, 0.15f), false);
            }
        }
    }

    /// <summary>
    /// Sizes and places the bar from the GridLayoutGroup's cell size, spacing and padding, assuming
    /// the layout puts engine.gridWidth columns starting at the top-left.
    /// </summary>
    public void MoveHighlightLine(bool isRow, int index)
    {
        if (highlightBar == null) return;

        GridLayoutGroup gridLayout = gridParent.GetComponent<GridLayoutGroup>();

        float cellW = gridLayout.cellSize.x;
        float cellH = gridLayout.cellSize.y;
        float spacingW = gridLayout.spacing.x;
        float spacingH = gridLayout.spacing.y;
        float paddingLeft = gridLayout.padding.left;
        float paddingTop = gridLayout.padding.top;

        if (isRow)
        {
            // The row bar spans all columns plus the gaps between them: 5 cells of 100 with
            // spacing 10 give 540.
            float newWidth = (cellW * engine.gridWidth) + (spacingW * (engine.gridWidth - 1));
            highlightBar.sizeDelta = new Vector2(newWidth, cellH);
            // Rows go down as negative offsets: paddingTop 20, cellH 100, spacingH 10 and index 2
            // give -20 - 220 = -240.
            float targetY = -paddingTop - (index * (cellH + spacingH));
            highlightBar.anchoredPosition = new Vector2(paddingLeft, targetY);
        }
        else
        {
            float newHeight = (cellH * engine.gridHeight) + (spacingH * (engine.gridHeight - 1));
            highlightBar.sizeDelta = new Vector2(cellW, newHeight);
            float targetX = paddingLeft + (index * (cellW + spacingW));
            highlightBar.anchoredPosition = new Vector2(targetX, -paddingTop);
        }
    }

    public void RefreshLiveTickers(float matchTimeLeft, float healthScore)
    {
        if (matchTimerDisplay != null)
        {
            // 125.7 seconds gives 2 minutes and 5 seconds, shown as 02:05; negative time clamps
            // each part to 0.
            int mins = Mathf.Max(0, Mathf.FloorToInt(matchTimeLeft / 60f));
            int secs = Mathf.Max(0, Mathf.FloorToInt(matchTimeLeft % 60f));
            matchTimerDisplay.text = string.Format("{0:00}:{1:00}", mins, secs);
        }
        
    }
}
