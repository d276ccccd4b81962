/*
 * Runs a grid code-matching minigame. Each round picks a random target sequence from hexPool,
 * carves those codes into the grid along a path that alternates column and row moves, then fills
 * the remaining cells at random. TrySelectCell accepts picks only on the active row or column, and
 * CheckStepMatching compares each pick with the target at the same position, swapping between row
 * and column after each correct pick. A round ends on a full match (paid by the time left), a
 * wrong pick or a timeout; the game stops after maxRounds rounds or when the match clock runs out,
 * and each change is pushed to HackingGameUI when one is assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HackingGame : MonoBehaviour
{
    [Header("Grid Configuration")]
    public int gridWidth = 5;
    public int gridHeight = 5;
    /// <summary>
    /// Both the target sequence and the filler cells draw from this pool, so a filler cell can
    /// carry the same code as a path cell.
    /// </summary>
    public string[] hexPool = {"1C", "55", "7A", "BD", "E9"};

    [Header("Timers & Lifelines")]
    public float totalGameTime = 120f;
    /// <summary>
    /// Length of each round in seconds; it also scales the reward and the round timer bar.
    /// </summary>
    public float roundDuration = 30f;
    // The configured length of the match clock, which each enable restores.
    private float matchDuration;

    [Header("Rounds & Rewards")]
    public int maxRounds = 3;
    public float minReward = 10000f;
    public float maxReward = 50000f; 

    [Header("Sequence Settings")]
    public int sequenceLength = 5;
    /// <summary>
    /// Target codes for the current round, sequenceLength entries long.
    /// </summary>
    private List<string> currentTargetSequence = new List<string>(); 
    /// <summary>
    /// Codes picked this round, in order; its count is the position of the next expected target.
    /// </summary>
    private List<string> currentBuffer = new List<string>();        

    /// <summary>
    /// Indexed [x, y], with x as the column and y as the row, the same order TrySelectCell and the
    /// UI's cell setup use.
    /// </summary>
    private string[,] matrix;       
    /// <summary>
    /// Marks cells already picked this round so one cell cannot be picked twice; rebuilt together
    /// with matrix each round.
    /// </summary>
    private bool[,] IsCellUsed;     

    [Header("State Rules")]
    public bool isRowSelection = true; 
    private float roundTimer;
    private int roundsPlayed;
    private float currentAmount;
    private float totalReward;

    public int activeIndex; 
    private bool isGameOver;

    [SerializeField] private AudioSource audioSource;

    [SerializeField] private HackingGameUI uiManager; 

    public void Awake()
    {
        // Captured before any countdown, because Update decrements totalGameTime itself and
        // OnEnable needs the full length back.
        matchDuration = totalGameTime;
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
        roundTimer = roundDuration;
        isGameOver = false;
        roundsPlayed = 0;
        StartNewRound();
        currentAmount = 0f;
        totalReward = 0f;
    }


    /// <summary>
    /// Resets the same state Awake does and also restores totalGameTime, so each reactivation of
    /// the object starts a full match with zero rewards.
    /// </summary>
    public void OnEnable()
    {
        if (audioSource != null)
        {
            audioSource.Play();
        }
        currentAmount = 0f;
        totalReward = 0f;
        totalGameTime = matchDuration;
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
        roundTimer = roundDuration;
        isGameOver = false;
        roundsPlayed = 0;
        StartNewRound();
    }
    private void Update()
    {
        if (isGameOver) return;

        // Main Match Global Clock
        totalGameTime -= Time.deltaTime;
        // When the match clock reaches zero the game stops without the payout in FinishRound, and
        // the return skips the round timer and UI refresh for this frame.
        if (totalGameTime <= 0f)
        {
            EndMatch();
            if (audioSource != null && audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            return;
        }

        // Per-Round Dynamic Timeout
        roundTimer -= Time.deltaTime;
        // A timeout counts as a played round with no reward; FinishRound then either starts the
        // next round, which resets roundTimer, or ends the game.
        if (roundTimer <= 0f)
        {
            TimeOutRoundReset();
        }

        if (uiManager != null)
        {
            uiManager.UpdateRoundTimerBar(roundTimer, roundDuration);
            uiManager.RefreshLiveTickers(totalGameTime, 0f);
        }
    }

    private void StartNewRound()
    {
        roundTimer = roundDuration;
        currentBuffer.Clear();

        // The sequence has to exist before carving, because carving copies currentTargetSequence
        // into the grid.
        GenerateRandomSequence();     
        CarveGuaranteedPath();        

        // The carved path starts at a cell in row 0, so restarting on row 0 keeps the first target
        // reachable.
        isRowSelection = true;
        activeIndex = 0;

        if (uiManager != null)
        {
            uiManager.TriggerRoundChangeTransition(currentTargetSequence, currentBuffer.Count, matrix, gridWidth, gridHeight);
            uiManager.MoveHighlightLine(isRowSelection, activeIndex);
        }

    }

    private void GenerateRandomSequence()
    {
        currentTargetSequence.Clear();
        for (int i = 0; i < sequenceLength; i++)
        {
            currentTargetSequence.Add(hexPool[UnityEngine.Random.Range(0, hexPool.Length)]);
        }
    }

    /// <summary>
    /// Builds a fresh grid in which the targets lie on a path the selection rules can follow: step
    /// 0 sits in row 0, even steps then move within the same column to another row and odd steps
    /// within the same row to another column, mirroring the swap CheckStepMatching makes after each
    /// correct pick. An empty string marks a free cell until the final fill. Example on 5x5: start
    /// (3,0), then (3,2), then (1,2), then (1,4).
    /// </summary>
    private void CarveGuaranteedPath()
    {
        matrix = new string[gridWidth, gridHeight];
        IsCellUsed = new bool[gridWidth, gridHeight];

        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                matrix[x, y] = ""; 
            }
        }

        int currentX = UnityEngine.Random.Range(0, gridWidth);
        int currentY = 0; 

        for (int i = 0; i < sequenceLength; i++)
        {
            matrix[currentX, currentY] = currentTargetSequence[i];

            if (i < sequenceLength - 1)
            {
                if (i % 2 == 0) 
                {
                    int nextY = currentY;
                    // Rerolls until the row differs and its cell is not on the path yet, so the path
                    // never lands on a cell it has already used. With gridHeight 1 this loop never
                    // ends.
                    while (nextY == currentY || matrix[currentX, nextY] != "") { nextY = UnityEngine.Random.Range(0, gridHeight); }
                    currentY = nextY;
                }
                else 
                {
                    int nextX = currentX;
                    // Same rule for the row move: a different column whose cell in the current row
                    // is still free.
                    while (nextX == currentX || matrix[nextX, currentY] != "") { nextX = UnityEngine.Random.Range(0, gridWidth); }
                    currentX = nextX;
                }
            }
        }

        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                if (matrix[x, y] == "")
                {
                    matrix[x, y] = hexPool[UnityEngine.Random.Range(0, hexPool.Length)];
                }
            }
        }
    }

    /// <summary>
    /// Returns false and changes nothing when the game is over, the buffer is full, the cell was
    /// already picked this round, or the cell lies off the active line; x and y have to be inside
    /// the grid. An accepted pick is appended and judged at once.
    /// </summary>
    public bool TrySelectCell(int x, int y)
    {
        if (isGameOver || currentBuffer.Count >= sequenceLength) return false;
        if (IsCellUsed[x, y]) return false; 

        if (isRowSelection && y != activeIndex) return false;
        if (!isRowSelection && x != activeIndex) return false;

        currentBuffer.Add(matrix[x, y]);
        IsCellUsed[x, y] = true;

        CheckStepMatching(x, y);
        return true;
    }

    private void CheckStepMatching(int clickedX, int clickedY)
    {
        // Only the newest pick is checked, against the target at the same position: after three
        // picks stepIndex is 2 and the pick must equal currentTargetSequence[2].
        int stepIndex = currentBuffer.Count - 1;

        if (currentBuffer[stepIndex] == currentTargetSequence[stepIndex])
        {
            // The payout runs before FinishRound so the reward uses the roundTimer left at this
            // moment.
            if (currentBuffer.Count == sequenceLength)
            {
                AwardMoney();
                FinishRound();
            }
            else
            {
                // Next prompt positions
                if (isRowSelection)
                {
                    // A pick on a row opens that cell's column: picking (3, 0) on row 0 makes
                    // column 3 active.
                    isRowSelection = false;
                    activeIndex = clickedX;
                }
                else
                {
                    isRowSelection = true;
                    activeIndex = clickedY;
                }

                if (uiManager != null)
                {
                    uiManager.UpdateProgressiveTargetUI(currentTargetSequence, currentBuffer.Count);
                    uiManager.MoveHighlightLine(isRowSelection, activeIndex);
                }
            }
        }
        else
        {
            // A wrong pick ends the round with no reward and still counts toward maxRounds.
            FinishRound();
        }
    }
    /// <summary>
    /// Makes the same row/column swap as a correct pick and refreshes the UI, without adding to the
    /// buffer or checking a match.
    /// </summary>
    public void RegisterMovementShift(int lastX, int lastY)
    {
        if (isRowSelection)
        {
            isRowSelection = false;
            activeIndex = lastX;
        }
        else
        {
            isRowSelection = true;
            activeIndex = lastY;
        }

        if (uiManager != null)
        {
            uiManager.UpdateProgressiveTargetUI(currentTargetSequence, currentBuffer.Count);
            uiManager.MoveHighlightLine(isRowSelection, activeIndex);
        }
    }

    private void TimeOutRoundReset()
    {
        FinishRound();
    }

    private void EndMatch()
    {
        isGameOver = true;
    }

    private void AwardMoney()
    {
        // Pays more for time left: with roundDuration 30 and roundTimer 15 the ratio is 0.5, so
        // Lerp(10000, 50000, 0.5) gives 30000; the clamp keeps the result between minReward and
        // maxReward.
        float lerpRatio = Mathf.Clamp01(roundTimer / roundDuration);
        currentAmount = Mathf.Round(Mathf.Lerp(minReward, maxReward, lerpRatio));
        totalReward = totalReward + currentAmount;
        if (uiManager != null)
        {
            uiManager.ShowReward(currentAmount);
        }
    }

    private void FinishRound()
    {
        // Every round end, whether matched, wrong or timed out, passes through here.
        roundsPlayed = roundsPlayed + 1;

        if (roundsPlayed >= maxRounds)
        {
            Debug.Log("rounds done");
            ScamTriggers.Instance.StopSlots();
            // The summed totalReward goes to MoneyManager once, when the last round ends, after
            // the ScamTriggers call.
            MoneyManager.Instance.AddMoney(totalReward);
            Debug.Log(totalReward);
                
            // Stopping here also freezes the match clock, since Update returns early from now on.
            isGameOver = true;
        }
        else
        {
            StartNewRound();
        }
    }
}
