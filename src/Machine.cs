/*
 * Runs a three-reel fruit machine as a state machine. Each frame, Update sets every button light
 * and info text for the current MachineState, counts down timed effects and reads reel results
 * once no cylinder is moving. Player input arrives through the public button methods, which act
 * only in certain states and switch the machine to another one. A win sets priceCategoryIndex, a
 * rung in priceCategories that collect, gamble and the nudge and trick minigames move up or down.
 * Every payout goes through PreCollect and Collecting, which move cash into credits and score and
 * then switch to afterCollectState.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Machine : MonoBehaviour
{
    /// <summary>
    /// Credits the player has when Start runs.
    /// </summary>
    public int startingCash;

    /// <summary>
    /// Credits taken by each spin, and also the step in which Collecting moves won cash into
    /// credits and score. When credits fall below it after a losing spin, the game moves to
    /// Finishing.
    /// </summary>
    public int playCost;

    /// <summary>
    /// Lowest cash paid after a lost gamble or a nudge session with no prize, and the value shown
    /// on the LOSE side when the lower rung pays less.
    /// </summary>
    public int minPrice;

    public Cylinder cylinder1;

    public Cylinder cylinder2;

    public Cylinder cylinder3;

    public MachineButton advance1;

    public MachineButton advance2;

    public MachineButton advance3;

    public MachineButton back1;

    public MachineButton back2;

    public MachineButton back3;

    public MachineButton hold1;

    public MachineButton hold2;

    public MachineButton hold3;

    public MachineButton play;

    public MachineButton cashNudge;

    public MachineButton winnerSpinner;

    public MachineButton collect;

    public MachineButton gamble;

    public Text nudgeCountText;

    public Text winnerCountText;

    public Text infoCollectText;

    public Text infoLoseText;

    public Text infoWinText;

    public Text infoTitle;

    public Text creditsText;

    public Text scoreText;

    public AudioSource insertCoinSound;

    public AudioSource gambleWinSound;

    public AudioSource gambleLoseSound;

    public AudioSource standardWinSound;

    public AudioSource optionLoopSound;

    public AudioSource holdPressedSound;

    public AudioSource holdUnpressedSound;

    public AudioSource collectSound;

    public AudioSource minigameSelectedSound;

    public AudioSource coinCollectSound;

    public AudioSource jackpotSound;

    public AudioSource holdActiveSound;

    public AudioSource discStopSound;

    public InfoPopUp infoPopup;

    /// <summary>
    /// Current state, read by Update and by every button method.
    /// </summary>
    private MachineState state;

    /// <summary>
    /// State resumed when a timed effect's effectTimer reaches zero.
    /// </summary>
    private MachineState lastState;

    /// <summary>
    /// State Collecting switches to once toCollect is paid out; when it is WaitingPlay, CollectCash
    /// also clears the tricks.
    /// </summary>
    private MachineState afterCollectState;

    /// <summary>
    /// Whether the hold buttons work for the next spin; it is granted and withdrawn only when reels
    /// stop.
    /// </summary>
    private bool canHold;

    private bool holding1;

    private bool holding2;

    private bool holding3;

    private int nudgeCount;

    private int winnerCount;

    /// <summary>
    /// Current rung in priceCategories, set by a win and moved by gambling; the option menus read
    /// their numbers from it.
    /// </summary>
    private int priceCategoryIndex;

    private int credits;

    private int score;

    /// <summary>
    /// Cash still to pay out in Collecting, also shown on the collect line.
    /// </summary>
    private int toCollect;

    /// <summary>
    /// Countdown in Update calls for celebrations, gamble results and each collection step; each
    /// state that uses it is entered with the timer already set.
    /// </summary>
    private int effectTimer;

    /// <summary>
    /// Percent chance, from 0 to 100, that CheckGambleOdds reports a win; it starts at 50 and
    /// shifts by 5 against each result.
    /// </summary>
    private int gambleOdds;

    /// <summary>
    /// Update calls to wait in Finishing before the final score popup.
    /// </summary>
    private int finishTimer;

    /// <summary>
    /// Lets Finishing wait for the leaderboard report callback before ending the game.
    /// </summary>
    private bool scoreSubmitted;

    private string nudgeStr = "NUDGES";

    private string trickStr = "TRICKS";

    /// <summary>
    /// Prize ladder ordered by index; the last entry is treated as the jackpot, and gambling moves
    /// priceCategoryIndex along it.
    /// </summary>
    private PriceCategory[] priceCategories;

    /// <summary>
    /// Ordered matching rules for reel figures, each naming a rung of priceCategories; see
    /// GetPrice.
    /// </summary>
    private Price[] prices;

    /// <summary>
    /// Stays false when Start finds no MachineConfiguration, so Update returns before touching
    /// reels or tables that were never set.
    /// </summary>
    private bool initialized;
    private void Awake()
    {
        // Seeds Unity's generator from the clock ticks cast to int, so spins differ between runs.
        Random.InitState((int)DateTime.Now.Ticks);
    }


    public void Start()
    {
        // Counted before the configuration check, so the ad decision below sees every start of the
        // machine.
        Global.GamesPlayed++;
        MachineConfiguration configuration = FindObjectOfType<MachineConfiguration>();

        // Without a configuration the machine stays uninitialized and never reacts in Update.
        if (configuration == null) return;

        state = MachineState.WaitingPlay;
        nudgeCount = 0;
        winnerCount = 0;
        credits = startingCash;
        canHold = false;
        gambleOdds = 50;
        priceCategories = configuration.priceCategories;
        prices = configuration.prices;
        cylinder1.Initialize(configuration.cylinderConfigurations[0], configuration);
        cylinder2.Initialize(configuration.cylinderConfigurations[1], configuration);
        cylinder3.Initialize(configuration.cylinderConfigurations[2], configuration);
        // Each reel stop only plays the stop sound; results are read separately by polling
        // CylindersRunning in Update.
        cylinder1.Stopped += Cylinder_Stopped;
        cylinder2.Stopped += Cylinder_Stopped;
        cylinder3.Stopped += Cylinder_Stopped;

        // From the third game on, a rewarded video is shown first, and AdCallbackHandler decides
        // whether play may go on.
        if (Global.GamesPlayed >= 3)
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackHandler;
            Advertisement.Show("rewardedVideo", options);
        }

        initialized = true;
    }

    private void AdCallbackHandler(ShowResult result)
    {
        // Only a finished video lets the player stay; a skipped or failed one leaves for the Menu
        // scene.
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                ExitMachine();
                break;
        }
    }

    private void Cylinder_Stopped(Cylinder cylinder)
    {
        discStopSound.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!initialized) return;
        switch (state)
        {
            // None and NoCash both turn off every light and blank every text.
            case MachineState.None:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                infoTitle.text = string.Empty;
                infoCollectText.text = string.Empty;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                break;

            case MachineState.NoCash:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                infoTitle.text = string.Empty;
                infoCollectText.text = string.Empty;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                break;

            // Hold buttons light only when a hold was granted after the last losing spin, and play
            // blinks only while another spin is affordable.
            case MachineState.WaitingPlay:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(canHold);
                play.SetState(credits >= playCost ? MachineButtonState.Blink : MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                infoTitle.text = Pad2("1 CREDIT");
                infoCollectText.text = Pad2("1 PLAY");
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                break;

            // The jackpot effect strobes every button. When effectTimer runs out it resumes
            // lastState, which every jackpot path sets to PreCollect.
            case MachineState.BigCelebration:
                SetMoveButtonsState(MachineButtonState.Strobo);
                hold1.SetState(MachineButtonState.Strobo);
                hold2.SetState(MachineButtonState.Strobo);
                hold3.SetState(MachineButtonState.Strobo);
                play.SetState(MachineButtonState.Strobo);
                SetSubgameButtons(MachineButtonState.Strobo, MachineButtonState.Strobo);
                SetCollectGambleButtons(MachineButtonState.Strobo, MachineButtonState.Strobo);
                effectTimer--;
                if (effectTimer <= 0) state = lastState;
                break;

            // Medium wins light only the move buttons, then resume lastState once the timer ends.
            case MachineState.MediumCelebration:
                SetMoveButtonsState(MachineButtonState.Strobo);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                effectTimer--;
                if (effectTimer <= 0) state = lastState;
                break;

            case MachineState.NudgeLost:
                SetMoveButtonsState(MachineButtonState.On);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                effectTimer--;
                if (effectTimer <= 0) state = lastState;
                break;

            case MachineState.Rotating:
                SetMoveButtonsState(MachineButtonState.Off);
                hold1.SetState(holding1 ? MachineButtonState.On : MachineButtonState.Off);
                hold2.SetState(holding2 ? MachineButtonState.On : MachineButtonState.Off);
                hold3.SetState(holding3 ? MachineButtonState.On : MachineButtonState.Off);
                play.SetState(MachineButtonState.On);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);

                // Splits each 250 ms into two halves, and the title and collect lines always show
                // opposite patterns, so the two swap every 125 ms.
                int ms = DateTime.Now.Millisecond;
                if (ms % 250 < 125)
                {
                    infoTitle.text = Pad2("/\\/\\/\\");
                }
                else
                {
                    infoTitle.text = Pad2("\\/\\/\\/");
                }
                if (ms % 250 >= 125)
                {
                    infoCollectText.text = Pad2("/\\/\\/\\");
                }
                else
                {
                    infoCollectText.text = Pad2("\\/\\/\\/");
                }

                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;

                // Results are judged only after all three reels stop, and holds are released so
                // the next spin starts with every reel free.
                if (!CylindersRunning())
                {
                    holding1 = false;
                    holding2 = false;
                    holding3 = false;
                    PriceCategory category = GetPrice();

                    if (category != null)
                    {
                        // The top rung pays out straight after its celebration; any other rung
                        // opens the cash options menu after a medium celebration.
                        if (category.index == priceCategories.Length - 1)
                        {
                            lastState = MachineState.PreCollect;
                            afterCollectState = MachineState.WaitingPlay;
                            state = MachineState.BigCelebration;
                            jackpotSound.Play();
                            effectTimer = 180;
                            // The jackpot pays category.cash.
                            toCollect = category.cash;
                            infoTitle.text = "JACKPOT";
                            infoCollectText.text = string.Empty + toCollect;
                            infoLoseText.text = string.Empty;
                            infoWinText.text = string.Empty;
                        }
                        else
                        {
                            standardWinSound.Play();
                            // The won rung decides how many nudges and tricks the cash menu offers
                            // as minigames.
                            nudgeCount = category.nudgets;
                            winnerCount = category.winners;
                            priceCategoryIndex = category.index;
                            effectTimer = 60;
                            state = MachineState.MediumCelebration;
                            lastState = MachineState.CashOptions;
                            // The option loop's pitch rises with the rung: index 2 gives 1 + 2/5 =
                            // 1.4.
                            optionLoopSound.pitch = 1 + priceCategoryIndex / 5f;
                            optionLoopSound.Play();
                            canHold = false;
                            toCollect = category.cash;
                            infoTitle.text = "YOU WIN";
                            infoCollectText.text = string.Empty + toCollect;
                        }
                    }
                    else
                    {
                        // After a losing spin, a hold is granted on a CheckGambleOdds chance, but
                        // only if the next spin is affordable. A granted hold is withdrawn after
                        // the next losing spin, so holds are never offered for two spins running.
                        if (!canHold)
                        {
                            if (credits >= playCost && CheckGambleOdds())
                            {
                                holdActiveSound.Play();
                                canHold = true;
                            }
                        }
                        else canHold = false;

                        if (credits >= playCost) state = MachineState.WaitingPlay;
                        else
                        {
                            // Not having enough credits to spin again ends the game, and Finishing
                            // waits for both this timer and scoreSubmitted.
                            finishTimer = 90;
                            if (PlayGamesPlatform.Instance.IsAuthenticated())
                            {
                                // This is cleared before ReportScore, since the callback may fire
                                // synchronously and set it.
                                scoreSubmitted = false;
                                Social.ReportScore(score, "YOUR_LEADERBOARD_ID", ScoreSubmitted);
                            }
                            else
                            {
                                // Players who are not signed in skip the report, so only the timer
                                // holds back the final popup.
                                scoreSubmitted = true;
                            }

                            state = MachineState.Finishing;
                        }
                    }
                }
                break;

            // Reached when a lost nudge gamble resumes through GambleLost. InitializeNudges starts
            // the scramble spin and switches to RotatingNudges in the same call.
            case MachineState.InitializeNudges:
                InitializeNudges();
                break;

            case MachineState.RotatingNudges:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.On);
                SetSubgameButtons(MachineButtonState.On, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                infoTitle.text = Pad2(nudgeStr);
                infoCollectText.text = string.Empty;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                // Nudges become usable only once the scramble spin has stopped.
                if (!CylindersRunning()) state = MachineState.Nudges;
                break;

            case MachineState.RotatingNudgeDisc:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.On);
                SetSubgameButtons(MachineButtonState.On, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                infoTitle.text = Pad2(nudgeStr);
                infoCollectText.text = string.Empty;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                // Each single-step nudge is judged when its reel stops, and the judging spends one
                // nudge.
                if (!CylindersRunning())
                {
                    CheckNudgePrice();
                }

                break;

            case MachineState.CashOptions:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(nudgeCount > 0 ? MachineButtonState.Blink : MachineButtonState.Off, winnerCount > 0 ? MachineButtonState.Blink : MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Blink, MachineButtonState.Blink);
                int cashCollect = priceCategories[priceCategoryIndex].cash;
                infoTitle.text = Pad2("LOSE  COLLECT  WIN");
                // LOSE shows the rung two below and WIN the rung above, matching what GambleButton
                // does. Example: at index 3, LOSE shows rung 1 cash and WIN rung 4 cash. At index
                // 0 or 1, LOSE falls to 0 and then up to minPrice. At the top rung, WIN shows 0.
                int cashLose = priceCategoryIndex > 1 ? priceCategories[priceCategoryIndex - 2].cash : 0;
                int cashWin = priceCategoryIndex < priceCategories.Length - 1 ? priceCategories[priceCategoryIndex + 1].cash : 0;
                if (cashLose < minPrice) cashLose = minPrice;
                infoCollectText.text = Pad2(string.Empty + cashCollect);
                infoLoseText.text = Pad2(string.Empty + cashLose);
                infoWinText.text = Pad2(string.Empty + cashWin);
                break;

            // PreCollect lasts one Update call: CollectCash sets up the countdown and switches to
            // Collecting.
            case MachineState.PreCollect:
                CollectCash(toCollect);
                break;

            case MachineState.Collecting:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Strobo, MachineButtonState.Off);
                infoTitle.text = Pad2("COLLECTING CASH");
                infoCollectText.text = Pad2(string.Empty + toCollect);
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                // Every 10 Update calls, one playCost moves from toCollect into both credits and
                // score. Example: toCollect 30 with playCost 10 pays in three steps and then
                // switches to afterCollectState. Payment stops as soon as toCollect is zero or
                // below.
                if (effectTimer > 0)
                {
                    effectTimer--;
                    if (effectTimer == 0)
                    {
                        toCollect -= playCost;
                        coinCollectSound.Play();
                        credits += playCost;
                        score += playCost;
                        if (toCollect > 0) effectTimer = 10;
                        else state = afterCollectState;
                    }
                }

                break;

            case MachineState.GambleWon:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Strobo);
                effectTimer--;
                // The option loop restarts only when returning to an option menu below the top
                // rung.
                if (effectTimer <= 0)
                {
                    state = lastState;
                    if ((state == MachineState.CashOptions ||
                        state == MachineState.NudgeOptions || 
                        state == MachineState.WinnerOptions) && 
                        priceCategoryIndex < priceCategories.Length - 1)
                    {
                        optionLoopSound.pitch = 1 + priceCategoryIndex / 5f;
                        optionLoopSound.Play();
                    }
                }

                break;

            case MachineState.GambleLost:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.On);
                effectTimer--;
                // GambleLost resumes lastState, which GambleButton sets to PreCollect,
                // InitializeNudges or Winners depending on what the lower rung still offers.
                if (effectTimer <= 0) state = lastState;
                break;

            case MachineState.NudgeOptions:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                // At the top rung, gambling is switched off and only COLLECT is offered.
                bool hasMoreNudges = priceCategoryIndex < priceCategories.Length - 1;
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.On, MachineButtonState.Off);
                SetCollectGambleButtons(MachineButtonState.Blink, hasMoreNudges ? MachineButtonState.Blink : MachineButtonState.Off);
                // LOSE shows the nudges of the rung two below, or minPrice credits when that rung
                // grants none or does not exist.
                int lostNudges = priceCategoryIndex > 1 ? priceCategories[priceCategoryIndex - 2].nudgets : 0;
                int wonNudges = priceCategoryIndex < priceCategories.Length - 1 ? priceCategories[priceCategoryIndex + 1].nudgets : 0;
                infoCollectText.text = priceCategories[priceCategoryIndex].nudgets + " NU";
                if (hasMoreNudges)
                {
                    infoTitle.text = Pad2("LOSE  COLLECT  WIN");
                    infoLoseText.text = Pad2(lostNudges > 0 ? lostNudges + " NU" : string.Empty + minPrice + " CR");
                    infoWinText.text = Pad2(wonNudges + " NU");
                }
                else
                {
                    infoTitle.text = Pad2("COLLECT");
                    infoLoseText.text = string.Empty;
                    infoWinText.text = string.Empty;
                }

                break;

            case MachineState.WinnerOptions:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                // Same layout as the nudge menu, using the rungs' winners counts as tricks.
                bool hasMoreTricks = priceCategoryIndex < priceCategories.Length - 1;
                play.SetState(MachineButtonState.Off);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.On);
                SetCollectGambleButtons(MachineButtonState.Blink, hasMoreTricks ? MachineButtonState.Blink : MachineButtonState.Off);
                int lostTricks = priceCategoryIndex > 1 ? priceCategories[priceCategoryIndex - 2].winners : 0;
                int wonTricks = priceCategoryIndex < priceCategories.Length - 1 ? priceCategories[priceCategoryIndex + 1].winners : 0;
                infoCollectText.text = priceCategories[priceCategoryIndex].winners + " TR";
                if (hasMoreTricks)
                {
                    infoTitle.text = Pad2("LOSE  COLLECT  WIN");
                    infoLoseText.text = Pad2(lostTricks > 0 ? lostTricks + " TR" : string.Empty + minPrice + " CR");
                    infoWinText.text = Pad2(wonTricks + " TR");
                }
                else
                {
                    infoTitle.text = Pad2("COLLECT");
                    infoLoseText.text = string.Empty;
                    infoWinText.text = string.Empty;
                }
                break;

            // Only the move, hold and play lights are set here; the subgame and collect/gamble
            // lights keep what the previous nudge state set.
            case MachineState.Nudges:
                infoTitle.text = Pad2(nudgeStr);
                infoCollectText.text = string.Empty;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                SetMoveButtonsState(MachineButtonState.Blink);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.Off);
                break;

            case MachineState.Winners:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                // Play blinks to invite the next trick spin, and Play spends one winnerCount for
                // each spin.
                play.SetState(MachineButtonState.Blink);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.On);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);

                infoTitle.text = Pad2(trickStr);
                infoCollectText.text = string.Empty;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                break;

            case MachineState.RotatingWinner:
                SetMoveButtonsState(MachineButtonState.Off);
                SetHoldButtons(false);
                play.SetState(MachineButtonState.On);
                SetSubgameButtons(MachineButtonState.Off, MachineButtonState.On);
                SetCollectGambleButtons(MachineButtonState.Off, MachineButtonState.Off);
                infoTitle.text = Pad2(trickStr);
                infoCollectText.text = string.Empty;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
                if (!CylindersRunning())
                {
                    holding1 = false;
                    holding2 = false;
                    holding3 = false;
                    PriceCategory category = GetPrice();

                    if (category != null)
                    {
                        // With tricks left, collecting returns to Winners; after the last trick it
                        // returns to WaitingPlay.
                        if (winnerCount == 0) afterCollectState = MachineState.WaitingPlay;
                        else afterCollectState = MachineState.Winners;

						if (category.index == priceCategories.Length - 1)
                        {
                            state = MachineState.BigCelebration;
                            lastState = MachineState.PreCollect;
                            jackpotSound.Play();
                            effectTimer = 180;
                            toCollect = category.cash;
                            infoTitle.text = "JACKPOT";
                            infoCollectText.text = string.Empty + toCollect;
                            infoLoseText.text = string.Empty;
                            infoWinText.text = string.Empty;
                        }
                        else
                        {
                            // Trick wins below the jackpot skip the celebration and go straight to
                            // PreCollect.
                            toCollect = category.cash;
                            standardWinSound.Play();
                            state = MachineState.PreCollect;
                            canHold = false;
                            infoTitle.text = "YOU WIN";
                            infoCollectText.text = string.Empty + toCollect;
                        }
                    }
                    else
                    {
                        // A trick spin with no prize ends the trick session.
                        canHold = false;
                        state = MachineState.WaitingPlay;
                    }
                }
                break;

            case MachineState.Finishing:
                // Both conditions must hold: the 90-call delay and scoreSubmitted, set by
                // ScoreSubmitted or by the path for players who are not signed in.
                if (finishTimer > 0)
                {
                    finishTimer--;
                }
                if (finishTimer <= 0 && scoreSubmitted)
                {
                    infoPopup.ShowPopup("Your score is: " + score, ExitMachine, null);
                    // Finished does nothing, so the popup is shown once; its OK leaves for the
                    // Menu scene.
                    state = MachineState.Finished;
                }
                break;

            case MachineState.Finished:
                break;
        }
        // The counters and credit display refresh on every call, whatever the state.
        nudgeCountText.text = Pad2(nudgeCount.ToString());
        winnerCountText.text = Pad2(winnerCount.ToString());
        creditsText.text = Pad2(string.Empty + credits);
        scoreText.text = Pad2(string.Empty + score);
    }

    private void ScoreSubmitted(bool success)
    {
        // Set whether or not the report succeeded, so a failed report still lets the game end.
        scoreSubmitted = true;
    }

    private bool CheckGambleOdds()
    {
        // Random.Range(0, 100) with ints gives 0 to 99, so odds of 50 win on 50 values. A win
        // lowers the next odds by 5 and a loss raises them by 5, clamped to 0 to 100: from 50, a
        // win leaves 45 and a loss 55. The same odds feed hold grants, gambles and lucky pulls.
        bool winBet = Random.Range(0, 100) < gambleOdds;
        if (winBet)
        {
            gambleOdds -= 5;
            if (gambleOdds < 0) gambleOdds = 0;
        }
        else
        {
            gambleOdds += 5;
            if (gambleOdds > 100) gambleOdds = 100;
        }

        return winBet;
    }

    private void CollectCash(int cash)
    {
        // Nudges are always cleared. Tricks are kept when the trick session goes on after
        // collecting, so Winners can use the rest.
        nudgeCount = 0;
        if (afterCollectState == MachineState.WaitingPlay)
        {
            winnerCount = 0;
        }
        toCollect = cash;
        
        // The first coin moves after 10 Update calls.
        effectTimer = 10;
        state = MachineState.Collecting;
    }

    public PriceCategory GetPrice()
    {
        int fig1 = cylinder1.GetFigure();
        int fig2 = cylinder2.GetFigure();
        int fig3 = cylinder3.GetFigure();

        return GetPrice(fig1, fig2, fig3);
    }

    public PriceCategory GetPrice(int figure1, int figure2, int figure3)
    {
        // The first matching rule wins, so more specific rules must come before broader ones. A
        // rule figure of -1 matches any figure: the rule (3, -1, 3) matches reels 3, 7, 3. Returns
        // null when no rule matches.
        for (int i = 0; i < prices.Length; i++)
        {
            Price price = prices[i];

            if (price.figure1 != -1 && price.figure1 != figure1) continue;
            if (price.figure2 != -1 && price.figure2 != figure2) continue;
            if (price.figure3 != -1 && price.figure3 != figure3) continue;

            // The rule's price field indexes priceCategories directly.
            return priceCategories[price.price];
        }

        return null;
    }

    private void SetMoveButtonsState(MachineButtonState state)
    {
        advance1.SetState(state);
        advance2.SetState(state);
        advance3.SetState(state);
        back1.SetState(state);
        back2.SetState(state);
        back3.SetState(state);
    }

    public void SetHoldButtons(bool active)
    {
        // When holds are active, held reels show a steady On and free ones blink to invite a hold.
        if (!active)
        {
            hold1.SetState(MachineButtonState.Off);
            hold2.SetState(MachineButtonState.Off);
            hold3.SetState(MachineButtonState.Off);
        }
        else
        {
            hold1.SetState(holding1 ? MachineButtonState.On : MachineButtonState.Blink);
            hold2.SetState(holding2 ? MachineButtonState.On : MachineButtonState.Blink);
            hold3.SetState(holding3 ? MachineButtonState.On : MachineButtonState.Blink);
        }
    }

    public void SetSubgameButtons(MachineButtonState cashState, MachineButtonState winnerState)
    {
        cashNudge.SetState(cashState);
        winnerSpinner.SetState(winnerState);
    }

    public void SetCollectGambleButtons(MachineButtonState collectState, MachineButtonState gambleState)
    {
        collect.SetState(collectState);
        gamble.SetState(gambleState);
    }

    public void BackButton(int button)
    {
        // Moves act only during Nudges with nudges left. One press steps one reel one position
        // backward, and RotatingNudgeDisc judges the result.
        if (state != MachineState.Nudges || nudgeCount <= 0) return;

        if (button == 1) cylinder1.Rotate(-1);
        if (button == 2) cylinder2.Rotate(-1);
        if (button == 3) cylinder3.Rotate(-1);

        state = MachineState.RotatingNudgeDisc;
    }

    public void AdvanceButton(int button)
    {
        // Same as BackButton, but steps the chosen reel one position forward.
        if (state != MachineState.Nudges || nudgeCount <= 0) return;
        if (button == 1) cylinder1.Rotate(1);
        if (button == 2) cylinder2.Rotate(1);
        if (button == 3) cylinder3.Rotate(1);

        state = MachineState.RotatingNudgeDisc;
    }

    public void CheckNudgePrice()
    {
        // The nudge is spent before judging, so the last nudge's result still counts.
        nudgeCount--;
        PriceCategory category = GetPrice();

        if (category == null)
        {
            // Running out of nudges with no prize shows NudgeLost, then pays minPrice and returns
            // to WaitingPlay.
            if (nudgeCount == 0)
            {
                toCollect = minPrice;
                effectTimer = 15;
                state = MachineState.NudgeLost;
                lastState = MachineState.PreCollect;
                afterCollectState = MachineState.WaitingPlay;
            }
            else state = MachineState.Nudges;
        }
        else
        {
            // Any prize ends the nudge session at once and drops the leftover nudges.
            nudgeCount = 0;
            toCollect = category.cash;

            if (category.index == priceCategories.Length - 1)
            {
                effectTimer = 180;
                jackpotSound.Play();
                state = MachineState.BigCelebration;
                lastState = MachineState.PreCollect;
                afterCollectState = MachineState.WaitingPlay;
                infoTitle.text = "JACKPOT";
                infoCollectText.text = string.Empty + toCollect;
                infoLoseText.text = string.Empty;
                infoWinText.text = string.Empty;
            }
            else
            {
                standardWinSound.Play();
                effectTimer = 30;
                state = MachineState.MediumCelebration;
                lastState = MachineState.PreCollect;
                afterCollectState = MachineState.WaitingPlay;
                infoTitle.text = "YOU WIN";
                infoCollectText.text = string.Empty + toCollect;
            }
        }
    }

    public void HoldButton(int button)
    {
        // Holds toggle only before a spin, and only when a hold was granted.
        if (!canHold || state != MachineState.WaitingPlay) return;

        switch(button)
        {
            case 1:
                // A reel can be held only while at least one other reel is free, so at most two
                // are held: with reels 1 and 2 held, pressing 3 does nothing. Releasing a hold is
                // always allowed.
                if (holding1)
                {
                    holding1 = false;
                    holdUnpressedSound.Play();
                }
                else if (!holding2 || !holding3)
                {
                    holding1 = true;
                    holdPressedSound.Play();
                }
                break;
            case 2:
                if (holding2)
                {
                    holding2 = false;
                    holdUnpressedSound.Play();
                }
                else if (!holding1 || !holding3)
                {
                    holding2 = true;
                    holdPressedSound.Play();
                }
                break;
            case 3:
                if (holding3)
                {
                    holding3 = false;
                    holdUnpressedSound.Play();
                }
                else if (!holding1 || !holding2)
                {
                    holding3 = true;
                    holdPressedSound.Play();
                }
                break;
        }
    }

    private void ExitMachine()
    {
        SceneManager.LoadScene("Menu");
    }

    public void CollectButton()
    {
        switch (state)
        {
            case MachineState.CashOptions:
                // Collecting cash pays the current rung and returns to WaitingPlay; CollectCash
                // then clears the nudges and tricks.
                optionLoopSound.Pause();
                collectSound.Play();
                toCollect = priceCategories[priceCategoryIndex].cash;
                state = MachineState.PreCollect;
                afterCollectState = MachineState.WaitingPlay;
                break;

            case MachineState.NudgeOptions:
                optionLoopSound.Pause();
                collectSound.Play();
                // Collecting nudges scrambles the reels into a losing line and starts the nudge
                // session with nudgeCount.
                InitializeNudges();

                break;

            case MachineState.WinnerOptions:
                optionLoopSound.Pause();
                collectSound.Play();
                // Collecting tricks opens Winners, where each Play spends one of them.
                state = MachineState.Winners;

                break;
        }
    }

    public void InitializeNudges()
    {
        // These locals hide the advance button fields; in this method they are reel offsets.
        int advance1 = 0;
        int advance2 = 0;
        int advance3 = 0;
        bool hasResult = false;

        do
        {
            // Offsets are 5 to 9, since int Random.Range excludes the upper bound; reels 1 and 3
            // turn backward and reel 2 forward.
            advance1 = -Random.Range(5, 10);
            advance2 = Random.Range(5, 10);
            advance3 = -Random.Range(5, 10);

            int fig1 = cylinder1.SimulateRotation(advance1);
            int fig2 = cylinder2.SimulateRotation(advance2);
            int fig3 = cylinder3.SimulateRotation(advance3);

            // Draws again until the simulated line shows no prize, so nudging always starts from a
            // losing line; the prices table must leave such a line reachable for this loop to end.
            hasResult = GetPrice(fig1, fig2, fig3) != null;

        } while (hasResult);

        cylinder1.Rotate(advance1);
        cylinder2.Rotate(advance2);
        cylinder3.Rotate(advance3);

        state = MachineState.RotatingNudges;
    }

    public void InitializeLuckyPull()
    {
        // The gamble outcome is fixed before the reels move; the loop then searches for offsets
        // that land on an allowed rung.
        bool winGamble = CheckGambleOdds();
        int advance1 = 0;
        int advance2 = 0;
        int advance3 = 0;
        bool hasResult = false;

        do
        {
            advance1 = Random.Range(5, 25);
            advance2 = Random.Range(5, 25);
            advance3 = Random.Range(5, 25);

            int fig1 = cylinder1.SimulateRotation(advance1);
            int fig2 = cylinder2.SimulateRotation(advance2);
            int fig3 = cylinder3.SimulateRotation(advance3);
            PriceCategory category = GetPrice(fig1, fig2, fig3);

            if (winGamble)
            {
                // A won draw needs a rung from 1 up to Length - 3, while a lost one also allows
                // rung 0. Both exclude the top two rungs and require some prize. Example: with 6
                // rungs, a won draw accepts rungs 1 to 3 and a lost one rungs 0 to 3.
                hasResult = category != null && category.index > 0 && category.index < priceCategories.Length - 2;
            }
            else
            {
                hasResult = category != null && category.index < priceCategories.Length - 2;
            }


        } while (!hasResult);

        cylinder1.Rotate(advance1);
        cylinder2.Rotate(advance2);
        cylinder3.Rotate(advance3);

        state = MachineState.RotatingWinner;
    }

    private string Pad2(string str)
    {
        // Pads odd-length text with a leading space so it has even length: "COLLECT" becomes "
        // COLLECT", while "1 CREDIT" stays as it is.
        return str.Length % 2 == 0 ? str : " " + str;
    }

    public void GambleButton()
    {
        switch (state)
        {
            case MachineState.CashOptions:
                // In the cash gamble, a win moves up one rung. A loss drops two rungs and pays
                // that rung's cash at once, at least minPrice. Example: from rung 1 a loss gives
                // -1, so the price is 0 and is raised to minPrice.
                bool winGamble = CheckGambleOdds();
                optionLoopSound.Pause();

                if (winGamble)
                {
                    gambleWinSound.Play();
                    priceCategoryIndex++;

                    // Reaching the top rung pays the jackpot at once instead of returning to the
                    // menu.
                    if (priceCategoryIndex == priceCategories.Length - 1)
                    {
                        toCollect = priceCategories[priceCategoryIndex].cash;
                        afterCollectState = MachineState.WaitingPlay;
                        lastState = MachineState.PreCollect;
                        state = MachineState.BigCelebration;
                        jackpotSound.Play();
                        effectTimer = 180;
                        infoTitle.text = "JACKPOT";
                        infoCollectText.text = string.Empty + toCollect;
                        infoLoseText.text = string.Empty;
                        infoWinText.text = string.Empty;
                    }
                    else
                    {
                        // A won rung also refreshes the nudge and trick counts its minigames
                        // offer.
                        nudgeCount = priceCategories[priceCategoryIndex].nudgets;
                        winnerCount = priceCategories[priceCategoryIndex].winners;
                        state = MachineState.GambleWon;
                        lastState = MachineState.CashOptions;
                        effectTimer = 30;
                    }
                }
                else
                {
                    gambleLoseSound.Play();
                    priceCategoryIndex -= 2;
                    int price = priceCategoryIndex < 0 ? 0 : priceCategories[priceCategoryIndex].cash;
                    if (price < minPrice) price = minPrice;

                    state = MachineState.GambleLost;
                    afterCollectState = MachineState.WaitingPlay;
                    toCollect = price;
                    lastState = MachineState.PreCollect;
                    effectTimer = 30;
                }
                break;

            case MachineState.NudgeOptions:
                
                // Gambling is offered only below the top rung, as the menu shows.
                if (priceCategoryIndex < priceCategories.Length - 1)
                {
                    winGamble = CheckGambleOdds();

                    optionLoopSound.Pause();

                    if (winGamble)
                    {
                        gambleWinSound.Play();
                        priceCategoryIndex++;
                        nudgeCount = priceCategories[priceCategoryIndex].nudgets;
                        lastState = MachineState.NudgeOptions;
                        state = MachineState.GambleWon;
                        effectTimer = 30;

                    }
                    else
                    {
                        gambleLoseSound.Play();
                        priceCategoryIndex -= 2;
                        int nudgets = priceCategoryIndex < 0 ? 0 : priceCategories[priceCategoryIndex].nudgets;

                        // A rung with no nudges, or a drop below rung 0, pays minPrice instead.
                        // Otherwise GambleLost resumes InitializeNudges with the lower rung's
                        // nudges.
                        if (nudgets == 0)
                        {
                            toCollect = minPrice;
                            state = MachineState.GambleLost;
                            lastState = MachineState.PreCollect;
                            afterCollectState = MachineState.WaitingPlay;
                            effectTimer = 30;
                        }
                        else
                        {
                            nudgeCount = priceCategories[priceCategoryIndex].nudgets;
                            lastState = MachineState.InitializeNudges;
                            state = MachineState.GambleLost;
                            effectTimer = 30;
                        }
                    }
                }
                break;

            case MachineState.WinnerOptions:

                if (priceCategoryIndex < priceCategories.Length - 1)
                {
                    winGamble = CheckGambleOdds();

                    optionLoopSound.Pause();

                    if (winGamble)
                    {
                        gambleWinSound.Play();
                        priceCategoryIndex++;
                        winnerCount = priceCategories[priceCategoryIndex].winners;
                        lastState = MachineState.WinnerOptions;
                        state = MachineState.GambleWon;
                        effectTimer = 30;
                    }
                    else
                    {
                        gambleLoseSound.Play();
                        priceCategoryIndex -= 2;
                        int winners = priceCategoryIndex < 0 ? 0 : priceCategories[priceCategoryIndex].winners;

                        // Same as the nudge gamble: no tricks pays minPrice, otherwise GambleLost
                        // resumes Winners with the lower rung's tricks.
                        if (winners == 0)
                        {
                            toCollect = minPrice;
                            state = MachineState.GambleLost;
                            lastState = MachineState.PreCollect;
                            afterCollectState = MachineState.WaitingPlay;
                            effectTimer = 30;
                        }
                        else
                        {
                            winnerCount = priceCategories[priceCategoryIndex].winners;
                            lastState = MachineState.Winners;
                            state = MachineState.GambleLost;
                            effectTimer = 30;
                        }
                    }
                }
                break;
        }

    }

    public void CloseButton()
    {
        // OK leaves for the Menu scene and cancel does nothing.
        infoPopup.ShowPopup("Are you sure?", CloseDialogOk, EmptyCallback);
    }

    private void CloseDialogOk()
    {
        SceneManager.LoadScene("Menu");
    }

    private void EmptyCallback()
    {
    }

    public void HelpButton()
    {
        // Only these states have help text; in any other state no popup appears.
        switch (state)
        {
            case MachineState.CashOptions:
                infoPopup.ShowPopup("Choose to collect, gamble or play one of the available minigames", EmptyCallback, null);
                break;

            case MachineState.NudgeOptions:
                infoPopup.ShowPopup("Tap on Collect to use your moves, or Gamble to gamble them", EmptyCallback, null);
                break;

            case MachineState.Nudges:
                infoPopup.ShowPopup("Spin reels using the arrow buttons", EmptyCallback, null);
                break;

            case MachineState.WaitingPlay:
            case MachineState.Winners:
                infoPopup.ShowPopup("Tap on SPIN! button", EmptyCallback, null);
                break;

            case MachineState.WinnerOptions:
                infoPopup.ShowPopup("Tap on Collect to use your tricks, or Gamble to gamble them", EmptyCallback, null);
                break;
        }
    }

    public void CashNudgeButton()
    {
        ScreenCapture.CaptureScreenshot("Screenshot_1200x1920");
        // Works only from cash options with nudges on offer, and choosing nudges drops the tricks
        // won with the rung.
        switch (state)
        {
            case MachineState.CashOptions:
                if (nudgeCount > 0)
                {
                    winnerCount = 0;
                    minigameSelectedSound.Play();
                    state = MachineState.NudgeOptions;
                }

                break;
        }
    }

    public void LuckyPullButton()
    {
        // Works only from cash options with tricks on offer, and choosing tricks drops the nudges
        // won with the rung.
        switch (state)
        {
            case MachineState.CashOptions:
                if (winnerCount > 0)
                {
                    nudgeCount = 0;
                    minigameSelectedSound.Play();
                    state = MachineState.WinnerOptions;
                }

                break;
        }
    }

    public bool CylindersRunning()
    {
        // True while any reel is still moving.
        return cylinder1.Moving || cylinder2.Moving || cylinder3.Moving;
    }

    public void Play()
    {
        switch (state)
        {
            case MachineState.WaitingPlay:
                // A spin needs stopped reels and enough credits. Each free reel turns 20 to 39
                // steps and each held reel 0.
                if (!CylindersRunning() && credits >= playCost)
                {
                    int advance1 = Random.Range(20, 40);
                    int advance2 = Random.Range(20, 40);
                    int advance3 = Random.Range(20, 40);
                    if (holding1) advance1 = 0;
                    if (holding2) advance2 = 0;
                    if (holding3) advance3 = 0;
                    cylinder1.Rotate(advance1);
                    cylinder2.Rotate(advance2);
                    cylinder3.Rotate(advance3);
                    state = MachineState.Rotating;
                    credits -= playCost;
                    insertCoinSound.Play();
                }

                break;

            case MachineState.Winners:
                // Each trick spin spends one winnerCount and runs a lucky pull.
                if (winnerCount > 0)
                {
                    winnerCount--;
                    collectSound.Play();
                    InitializeLuckyPull();
                }

                break;
        }
    }
}
