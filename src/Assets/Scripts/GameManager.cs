/*
 * Runs one category of a picture word puzzle: StartGame loads the category's questions from
 * CategoryManager and resumes at the saved progress, then NextQuestion builds each question's
 * images, answer slots and a shuffled pool of letter buttons. While gameStarted is true, Update
 * calls CheckAnswer every frame to rebuild the typed answer from the slots and compare it with
 * correctAwnser. A match opens the congrats panel, and Continue pays out, records progress and
 * moves on; when the questions run out, GameOver decides unlocks and the end screen. Hint, delete,
 * interpret and ad buttons spend or earn money through CurrencyManager and save through
 * SaveLoadManager.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("Game UI")]
    public Image categoryImage;
    public Text categoryLevel;
    public GameObject preventActionsUI;

    /// <summary>
    /// Pool of letter buttons; NextQuestion fills one button per pool letter, 18 for words that
    /// fit, so the list needs at least that many entries.
    /// </summary>
    public List<GameObject> letterGameObjects = new List<GameObject>();
    [Header("Letter UI")]
    public GameObject letterAwnserPrefab;
    public Sprite defaultLetterSprite;
    public Color correctColor;
    public Color wrongColor;
    public Color hintColor;

    [Header("Format 1 UI")]
    public GameObject format1;
    public Image format1QuestionImage1;

    [Header("Format 2 UI")]
    public GameObject format2;
    public Image format2QuestionImage1;
    public Image format2QuestionImage2;

    [Header("Format 3 UI")]
    public GameObject format3;
    public Image format3QuestionImage1;
    public Image format3QuestionImage2;
    public Image format3QuestionImage3;

    [Header("Format 4 UI")]
    public GameObject format4;
    public Image format4QuestionImage1;
    public Image format4QuestionImage2;
    public Image format4QuestionImage3;
    public Image format4QuestionImage4;

    [Header("Grid UI")]
    public GameObject gridFormat1;
    public GameObject gridFormat2;
    public GameObject gridFormat1Grid1;
    public GameObject gridFormat1Grid2;
    public GameObject gridFormat2Grid1;
    public GameObject gridFormat2Grid2;
    public GameObject gridFormat2Grid3;
    public GameObject gridFormat2Grid4;
    public GameObject gridFormat2Grid5;

    [Header("Interpret UI")]
    public GameObject Interpret;

    [Header("Ending UI")]
    public Text questionsUnlockedText;

    [Header("Congrats UI")]
    public GameObject CongratsUI;
    public GameObject CongratsTitle;
    public GameObject CongratsInterpret;
    public GameObject Letters;
    public AudioSource CheckpointSound;

    [Header("Colors")]
    public Color defaultColor = new Color(200, 200, 200);

    [Header("Game Variables")]
    public int questionsToAsk;
    public int moneyToAddOnQuestionRight;
    public int moneyToAddOnSharingQuestion;
    public int moneyToRemoveOnHintUse;
    public int moneyToRemoveOnInterpret;

    [Header("Look Ads Button")]
    public GameObject UseAdsButton;

    /// <summary>
    /// Target size of the letter pool plus the spaces in the word; the grid builders set it to 17
    /// plus the number of words, which keeps the pool at 18 letters (see NextQuestion).
    /// </summary>
    [HideInInspector] int deltaWords = 19;

    /// <summary>
    /// Gates CheckAnswer in Update; it is false while paused and after GameOver.
    /// </summary>
    [HideInInspector] public bool gameStarted;
    [HideInInspector] public int currentCategory;
    /// <summary>
    /// currentQuestion is the index of the next question to build, so after NextQuestion it is one
    /// past the question on screen; interpretOfQuestion keeps the on-screen index for hints and the
    /// interpret text.
    /// </summary>
    [HideInInspector] int questionsAsked, currentQuestion, interpretOfQuestion;
    [HideInInspector] public string correctAwnser, currentInput;
    [HideInInspector] public List<Question> questions;
    /// <summary>
    /// Words whose ad reward was already claimed; Initialize starts a new list.
    /// </summary>
    [HideInInspector] public List<string> UsedAdsInQuestion;
    [HideInInspector] List<int> indexList = new List<int>();
    [HideInInspector] public List<GameObject> letterAnswerGameObjects = new List<GameObject>();

    [HideInInspector] bool is20;
    [HideInInspector] bool is19;

    [HideInInspector] bool firstPassing;

    /// <summary>
    /// Answer-slot index picked by the last letter hint.
    /// </summary>
    [HideInInspector] public int Index;

    /// <summary>
    /// How long a full but wrong answer has been on display; it is reset per question and after
    /// each clear.
    /// </summary>
    float elaspedTime;

    public static GameManager instance;
    void Awake()
    {
        if (instance == null) instance = this;
    }

    void Update()
    {
        if (gameStarted)
            CheckAnswer();
        // Nothing to display until Initialize has loaded the questions.
        if (questions == null) return;
        // The counter shows currentQuestion, which NextQuestion has already advanced, so the first
        // question reads 1/N.
        categoryLevel.text = $"{currentQuestion}/{questions.Count}";
    }

    /// <summary>
    /// Order matters: Initialize sets questions and the resume index that NextQuestion reads, and
    /// gameStarted is set last so Update does not check an answer before the slots exist.
    /// </summary>
    public void StartGame()
    {
        Initialize();
        NextQuestion();
        gameStarted = true;
    }

    private void Initialize()
    {
        questionsAsked = 0;
        currentQuestion = 0;
        Interpret.SetActive(false);
        deltaWords = 19;
        interpretOfQuestion = 0;
        firstPassing = true;
        categoryImage.sprite = CategoryManager.instance.defaultCategories[currentCategory].categoryImage;
        questions = CategoryManager.instance.defaultCategories[currentCategory].questions;
        UsedAdsInQuestion = new List<string>();
        AudioManager.instance.CheckAudio();
        // A fully completed category is replayed from the start with no money per answer.
        // Otherwise play resumes at the first unsolved question: 12 of 30 done gives index 12, the
        // 13th question, paid 15 each.
        if (CategoryManager.instance.categoriesSaveData[currentCategory].quesitonsCompleted == questions.Count)
        {
            currentQuestion = 0;
            moneyToAddOnQuestionRight = 0;
        }
        else
        {
            currentQuestion = CategoryManager.instance.categoriesSaveData[currentCategory].quesitonsCompleted;
            moneyToAddOnQuestionRight = 15;
        }
    }

    public void NextQuestion()
    {
        CongratsUI.SetActive(false);
        Letters.SetActive(true);
        if (currentQuestion < CategoryManager.instance.defaultCategories[currentCategory].questions.Count)
        {
            // InitializeGridFormat must run first: it sets correctAwnser and clears the slot list
            // before the grid builders add new slots, and the pool below is built from that
            // correctAwnser.
            InitializeGridFormat();
            GenerateMatchingGridFormat();
            CheckShareButton();
            List<char> awnserCharacters = new List<char>();
            char[] charsOfCorrectAwnser = correctAwnser.ToCharArray();
            for (int i = 0; i < charsOfCorrectAwnser.Length; i++)
            {
                charsOfCorrectAwnser[i] = char.ToUpper(charsOfCorrectAwnser[i]);
                awnserCharacters.Add(charsOfCorrectAwnser[i]);
            }
            // correctAwnser has its spaces stripped in InitializeGridFormat, so the pool here
            // holds just the answer's letters, uppercased.
            if (awnserCharacters.Contains(' '))
            {
                awnserCharacters.Remove(' ');
            }
            // Pads the pool with random capitals A to Z. questionWord still counts its spaces and
            // deltaWords is 17 plus the word count, so the pool ends at 18 letters: "CAT" gets 18
            // - 3 = 15 fillers, and "ICE CREAM" gets 19 - 9 = 10 fillers for its 8 letters. A word
            // longer than deltaWords gets no fillers.
            for (int i = 0; i < deltaWords - questions[currentQuestion].questionWord.Length; i++)
            {
                int randomLetterInt = UnityEngine.Random.Range(0, 26);
                char tempChar = (char)(65 + randomLetterInt);
                awnserCharacters.Add(tempChar);
            }
            System.Random rnd = new System.Random();
            // Fisher-Yates shuffle: each position i swaps with a random position from 0 to i, so
            // the answer letters can end up anywhere in the pool.
            for (int i = 1; i < awnserCharacters.Count; i++)
            {
                var randomIndex = rnd.Next(i + 1);
                var temp = awnserCharacters[i];
                awnserCharacters[i] = awnserCharacters[randomIndex];
                awnserCharacters[randomIndex] = temp;
            }
            // After these nested loops every button holds letterGameObjects.Count - 1; the next
            // loop then gives each button that receives a pool letter its own index and character.
            for (int i = 0; i < letterGameObjects.Count; i++)
            {
                foreach (var item in letterGameObjects)
                {
                    item.GetComponent<ThisLetterUI>().thisLetter = i;
                }
            }
            for (int i = 0; i < awnserCharacters.Count; i++)
            {
                letterGameObjects[i].transform.GetComponent<ThisLetterUI>().thisLetter = i;
                letterGameObjects[i].transform.GetComponent<ThisLetterUI>().thisLetterChar = awnserCharacters[i];
                letterGameObjects[i].transform.GetComponent<ThisLetterUI>().canShowLetter = true;
            }
            // Records the index of the question now on screen before currentQuestion moves on,
            // which is why UseShowingAds reads currentQuestion - 1.
            interpretOfQuestion = currentQuestion;
            // Reseeds Unity's random generator with the question's stored seed after the pool is
            // built, so later draws such as letter hints follow from that seed.
            UnityEngine.Random.InitState(questions[currentQuestion].seed);
            questionsAsked++;
            currentQuestion++;
        }
        else
        {
            GameOver();
        }
    }

    /// <summary>
    /// Hides the ad button for a word whose reward was already claimed; Load is requested before
    /// the check.
    /// </summary>
    private void CheckShareButton()
    {
        SaveLoadManager.instance.Load();
        if (UsedAdsInQuestion.Contains(questions[currentQuestion].questionWord))
        {
            instance.UseAdsButton.SetActive(false);
        }
        else
        {
            instance.UseAdsButton.SetActive(true);
        }
    }

    /// <summary>
    /// Resets every pool button's disabled background, then sets the image layout, whose step also
    /// destroys the previous answer slots, and only then builds the new slots. Destroy removes the
    /// old objects at the end of the frame.
    /// </summary>
    private void GenerateMatchingGridFormat()
    {
        for (int i = 0; i < letterGameObjects.Count; i++)
        {
            letterGameObjects[i].GetComponent<ThisLetterUI>().disabledBackground.GetComponent<Image>().sprite = defaultLetterSprite;
        }
        GenerateGridWithoutWhitespace();
        GenerateGridWithWhitespace();
    }

    /// <summary>
    /// Builds one answer slot per letter. A spaced answer is split on whitespace and each of the
    /// first five words gets its own row, with slot numbers restarting at 0 in each row;
    /// letterAnswerGameObjects keeps all slots in word order, which is the order CheckAnswer reads
    /// them. deltaWords ends at 17 plus the number of words, so two words give 19.
    /// </summary>
    private void GenerateGridWithWhitespace()
    {
        if (questions[currentQuestion].questionWord.Contains(' '))
        {
            questions[currentQuestion].questionWord.Replace(" ", string.Empty);
            string[] parts = questions[currentQuestion].questionWord.Split();
            int partArrayNumber = 0;
            int letterCounter = 0;
            gridFormat2.SetActive(true);
            foreach (var part in parts)
            {
                if (letterCounter < 1)
                {
                    for (int i = 0; i < part.Length; i++)
                    {
                        gridFormat2Grid1.SetActive(true);
                        GameObject obj = Instantiate(letterAwnserPrefab);
                        obj.transform.SetParent(gridFormat2Grid1.transform, false);
                        obj.transform.GetComponent<ThisAwnserLetterUI>().thisAwnserLetter = i;
                        letterAnswerGameObjects.Add(obj);
                    }
                    deltaWords = 18;
                }
                if (letterCounter == 1)
                {
                    for (int i = 0; i < part.Length; i++)
                    {
                        gridFormat2Grid2.SetActive(true);
                        GameObject obj = Instantiate(letterAwnserPrefab);
                        obj.transform.SetParent(gridFormat2Grid2.transform, false);
                        obj.transform.GetComponent<ThisAwnserLetterUI>().thisAwnserLetter = i;
                        letterAnswerGameObjects.Add(obj);
                    }
                    deltaWords = 19;
                }
                if (letterCounter == 2)
                {
                    for (int i = 0; i < part.Length; i++)
                    {
                        gridFormat2Grid3.SetActive(true);
                        GameObject obj = Instantiate(letterAwnserPrefab);
                        obj.transform.SetParent(gridFormat2Grid3.transform, false);
                        obj.transform.GetComponent<ThisAwnserLetterUI>().thisAwnserLetter = i;
                        letterAnswerGameObjects.Add(obj);
                    }
                    deltaWords = 20;
                }
                if (letterCounter == 3)
                {
                    for (int i = 0; i < part.Length; i++)
                    {
                        gridFormat2Grid4.SetActive(true);
                        GameObject obj = Instantiate(letterAwnserPrefab);
                        obj.transform.SetParent(gridFormat2Grid4.transform, false);
                        obj.transform.GetComponent<ThisAwnserLetterUI>().thisAwnserLetter = i;
                        letterAnswerGameObjects.Add(obj);
                    }
                    deltaWords = 21;
                }
                if (letterCounter == 4)
                {
                    for (int i = 0; i < part.Length; i++)
                    {
                        gridFormat2Grid5.SetActive(true);
                        GameObject obj = Instantiate(letterAwnserPrefab);
                        obj.transform.SetParent(gridFormat2Grid5.transform, false);
                        obj.transform.GetComponent<ThisAwnserLetterUI>().thisAwnserLetter = i;
                        letterAnswerGameObjects.Add(obj);
                    }
                    deltaWords = 22;
                }
                letterCounter++;
            }
        }
        else
        {
            // A single word uses one row in the first grid layout and sets deltaWords to 18.
            gridFormat1.SetActive(true);
            gridFormat1Grid1.SetActive(true);
            gridFormat2.SetActive(false);
            int totalSpaces = questions[currentQuestion].questionWord.Length;
            for (int i = 0; i < totalSpaces; i++)
            {
                GameObject obj = Instantiate(letterAwnserPrefab);
                obj.transform.SetParent(gridFormat1Grid1.transform, false);
                obj.transform.GetComponent<ThisAwnserLetterUI>().thisAwnserLetter = i;
                letterAnswerGameObjects.Add(obj);
                deltaWords = 18;
            }
        }
    }
    /// <summary>
    /// Chooses the layout by how many images are set, filled from the first one up: only image 1
    /// gives format 1, and images 1 to 4 give format 4. A gap, such as a missing first image,
    /// matches no case, and every format stays hidden as InitializeGridFormat left it.
    /// </summary>
    private void GenerateGridWithoutWhitespace()
    {
        if (questions[currentQuestion].questionImage1 != null && questions[currentQuestion].questionImage2 == null && questions[currentQuestion].questionImage3 == null && questions[currentQuestion].questionImage4 == null)
        {
            format1.SetActive(true);
            format2.SetActive(false);
            format3.SetActive(false);
            format4.SetActive(false);
            format1QuestionImage1.sprite = questions[currentQuestion].questionImage1;
        }
        if (questions[currentQuestion].questionImage1 != null && questions[currentQuestion].questionImage2 != null && questions[currentQuestion].questionImage3 == null && questions[currentQuestion].questionImage4 == null)
        {
            format1.SetActive(false);
            format2.SetActive(true);
            format3.SetActive(false);
            format4.SetActive(false);
            format2QuestionImage1.sprite = questions[currentQuestion].questionImage1;
            format2QuestionImage2.sprite = questions[currentQuestion].questionImage2;
        }
        if (questions[currentQuestion].questionImage1 != null && questions[currentQuestion].questionImage2 != null && questions[currentQuestion].questionImage3 != null && questions[currentQuestion].questionImage4 == null)
        {
            format1.SetActive(false);
            format2.SetActive(false);
            format3.SetActive(true);
            format4.SetActive(false);
            format3QuestionImage1.sprite = questions[currentQuestion].questionImage1;
            format3QuestionImage2.sprite = questions[currentQuestion].questionImage2;
            format3QuestionImage3.sprite = questions[currentQuestion].questionImage3;
        }
        if (questions[currentQuestion].questionImage1 != null && questions[currentQuestion].questionImage2 != null && questions[currentQuestion].questionImage3 != null && questions[currentQuestion].questionImage4 != null)
        {
            format1.SetActive(false);
            format2.SetActive(false);
            format3.SetActive(false);
            format4.SetActive(true);
            format4QuestionImage1.sprite = questions[currentQuestion].questionImage1;
            format4QuestionImage2.sprite = questions[currentQuestion].questionImage2;
            format4QuestionImage3.sprite = questions[currentQuestion].questionImage3;
            format4QuestionImage4.sprite = questions[currentQuestion].questionImage4;
        }
        // Clears the answer slots that the previous question left in the rows.
        foreach (Transform child in gridFormat1Grid1.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in gridFormat2Grid1.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in gridFormat2Grid2.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in gridFormat2Grid3.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in gridFormat2Grid4.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Resets per-question state and hides every layout and row, so the grid builders show only
    /// what this question needs. Spaces are removed from the answer here, so CheckAnswer compares
    /// slots without spaces.
    /// </summary>
    private void InitializeGridFormat()
    {
        correctAwnser = questions[currentQuestion].questionWord.Replace(" ", string.Empty);
        firstPassing = true;
        AudioManager.instance.checkpointSoundPlayed = false;
        format1.SetActive(false);
        format2.SetActive(false);
        format3.SetActive(false);
        format4.SetActive(false);
        Interpret.SetActive(false);
        currentInput = string.Empty;
        // Must be cleared before the new slots are added, because CheckAnswer and the hints index
        // into this list.
        letterAnswerGameObjects.Clear();
        elaspedTime = 0f;
        is19 = false;
        is20 = false;
        gridFormat1Grid1.SetActive(false);
        gridFormat1Grid2.SetActive(false);
        gridFormat2Grid1.SetActive(false);
        gridFormat2Grid2.SetActive(false);
        gridFormat2Grid3.SetActive(false);
        gridFormat2Grid4.SetActive(false);
        gridFormat2Grid5.SetActive(false);
        preventActionsUI.SetActive(false);
    }
    /// <summary>
    /// Reveals one empty answer slot for the hint price. Empty slots are those whose character is
    /// still '\0'; one is picked at random and passed on, and money is taken only if a matching
    /// pool button is found.
    /// </summary>
    public void UseLetterHint()
    {
        if (CurrencyManager.instance.currentMoney - moneyToRemoveOnHintUse >= 0)
        {
            List<int> availableLettersOfIndex = new List<int>();
            for (int i = 0; i < letterAnswerGameObjects.Count; i++)
            {
                if (letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().thisAwnserLetterChar == '\0')
                {
                    availableLettersOfIndex.Add(i);
                }
            }
            int random = availableLettersOfIndex[UnityEngine.Random.Range(0, availableLettersOfIndex.Count)];
            // The first time a question gets a hint (seed or index still 0), a seed of at least 1
            // is drawn from the empty-slot count, applied, and stored on the question together
            // with an index; NextQuestion later reseeds from that stored seed.
            if (questions[interpretOfQuestion].seed == 0 || questions[interpretOfQuestion].index == 0)
            {
                int seed = UnityEngine.Random.Range(1, availableLettersOfIndex.Count);
                UnityEngine.Random.InitState(seed);
                questions[interpretOfQuestion].seed = seed;
                questions[interpretOfQuestion].index = availableLettersOfIndex[UnityEngine.Random.Range(0, availableLettersOfIndex.Count)];
            }
            Index = availableLettersOfIndex[UnityEngine.Random.Range(0, availableLettersOfIndex.Count)];
            random = Index;
            SetLetterToHintLetterByIndex(random);
        }
    }

    /// <summary>
    /// Finds the first pool button, in list order, whose letter equals the answer letter at index.
    /// It charges the hint, hides that button, fills the slot with the letter and marks it as a
    /// hint in hintColor. If no button matches, nothing changes and nothing is charged.
    /// </summary>
    private void SetLetterToHintLetterByIndex(int index)
    {
        if (index > letterGameObjects.Count)
        {
            throw new Exception("Index value is larger than letters exists.");
        }
        for (int i = 0; i < letterGameObjects.Count; i++)
        {
            GameObject temp = letterGameObjects[i];
            if (temp.GetComponent<ThisLetterUI>().thisLetterChar == correctAwnser[index])
            {
                CurrencyManager.instance.currentMoney -= moneyToRemoveOnHintUse;
                temp.GetComponent<ThisLetterUI>().canShowLetter = false;
                letterAnswerGameObjects[index].GetComponent<ThisAwnserLetterUI>().hintLetter = true;
                letterAnswerGameObjects[index].GetComponent<ThisAwnserLetterUI>().thisAwnserLetterChar = letterGameObjects[i].GetComponent<ThisLetterUI>().thisLetterChar;
                letterAnswerGameObjects[index].GetComponent<ThisAwnserLetterUI>().letterBackground.color = hintColor;
                break;
            }
        }
    }

    /// <summary>
    /// Grants the ad reward once per word. The word on screen is at currentQuestion - 1 because
    /// NextQuestion has already advanced currentQuestion. The ad goes through ShowAdByButton, which
    /// ignores the ad counter.
    /// </summary>
    public void UseShowingAds()
    {
        string currentWord = questions[currentQuestion - 1].questionWord;
        if (UsedAdsInQuestion.Contains(currentWord)) return;
        UsedAdsInQuestion.Add(currentWord);
        ADManager.instance.ShowAdByButton();
        CurrencyManager.instance.currentMoney += moneyToAddOnSharingQuestion;
        UseAdsButton.SetActive(false);
        SaveLoadManager.instance.Save();
    }

    /// <summary>
    /// Hides the first still-visible pool button whose letter is not in the answer and charges once
    /// for it; if no such decoy is left, no money is taken. The save runs either way.
    /// </summary>
    public void UseDeleteHint()
    {
        if (CurrencyManager.instance.currentMoney - moneyToRemoveOnHintUse >= 0)
        {
            List<int> temp = new List<int>();
            for (int i = 0; i < letterGameObjects.Count; i++)
            {
                if (!correctAwnser.Contains(letterGameObjects[i].GetComponent<ThisLetterUI>().thisLetterChar) && letterGameObjects[i].GetComponent<ThisLetterUI>().canShowLetter)
                {
                    CurrencyManager.instance.currentMoney -= moneyToRemoveOnHintUse;
                    letterGameObjects[i].GetComponent<ThisLetterUI>().canShowLetter = false;
                    break;
                }
            }
        }
        SaveLoadManager.instance.Save();
    }

    /// <summary>
    /// Shows the question's interpret text once per question: isInterpretUsed is set before
    /// charging, so repeat presses return early. Nothing happens if money is short.
    /// </summary>
    public void ShowInterpret()
    {
        if (questions[interpretOfQuestion].isInterpretUsed) return;
        if (CurrencyManager.instance.currentMoney - moneyToRemoveOnInterpret >= 0)
        {
            questions[interpretOfQuestion].isInterpretUsed = true;
            CurrencyManager.instance.currentMoney -= moneyToRemoveOnInterpret;
            Interpret.SetActive(true);
            Interpret.GetComponent<Text>().text = questions[interpretOfQuestion].interpret;
        }
        SaveLoadManager.instance.Save();
    }

    /// <summary>
    /// Called every frame from Update while the game runs; the log flags any pool button whose
    /// index is above 18.
    /// </summary>
    private void CheckAnswer()
    {
        foreach (var item in letterGameObjects)
        {
            if (item.GetComponent<ThisLetterUI>().thisLetter > 18)
            {
                Debug.Log("Found mistake in letter!" + item + item.GetComponent<ThisLetterUI>().thisLetter);
            }
        }
        // Concatenates the filled slots in list order and skips empty ones, so the input reaches
        // correctAwnser's length only when every slot holds a letter.
        currentInput = string.Empty;
        for (int i = 0; i < letterAnswerGameObjects.Count; i++)
        {
            if (letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().thisAwnserLetterChar != '\0')
            {
                currentInput += letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().thisAwnserLetterChar;
            }
        }
        // On a match, input is blocked and Congrats runs once per slot; its decrement and
        // increment of currentQuestion cancel out.
        if (currentInput == correctAwnser)
        {
            preventActionsUI.SetActive(true);
            for (int i = 0; i < letterAnswerGameObjects.Count; i++)
            {
                Congrats();
            }
        }
        else if (currentInput.Length == correctAwnser.Length && currentInput != correctAwnser)
        {
            // A full but wrong answer is shown in wrongColor while hint slots keep hintColor, and
            // input stays blocked as the elapsed time builds up across frames.
            preventActionsUI.SetActive(true);
            for (int i = 0; i < letterAnswerGameObjects.Count; i++)
            {
                if (letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().hintLetter)
                {
                    letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().letterBackground.color = hintColor;
                    continue;
                }
                letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().letterBackground.color = wrongColor;
            }
            elaspedTime += Time.deltaTime;
            // After 0.65 seconds, about 39 frames at 60 fps, the non-hint slots are emptied and
            // recolored, hint letters stay, and input is unblocked.
            if (elaspedTime >= 0.65)
            {
                for (int i = 0; i < letterAnswerGameObjects.Count; i++)
                {
                    if (letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().hintLetter)
                    {
                        letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().letterBackground.color = hintColor;
                        continue;
                    }
                    letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().letterBackground.color = defaultColor;
                    letterAnswerGameObjects[i].GetComponent<ThisAwnserLetterUI>().RemoveInput();
                }
                elaspedTime = 0;
                preventActionsUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Swaps the letter pool for the congrats panel and saves; paying out and recording progress
    /// are left to Continue.
    /// </summary>
    private void Congrats()
    {
        currentQuestion--;
        Letters.SetActive(false);
        CongratsUI.SetActive(true);
        firstPassing = false;
        currentQuestion++;
        SaveLoadManager.instance.Save();
    }

    /// <summary>
    /// Pays moneyToAddOnQuestionRight, which Initialize set to 15 for new progress and 0 on a
    /// replay, and raises the completed count without passing the category size. The ADManager is
    /// read from this same GameObject, and the save runs before NextQuestion builds the next
    /// question or ends the round.
    /// </summary>
    public void Continue()
    {
        CurrencyManager.instance.currentMoney += moneyToAddOnQuestionRight;
        if (CategoryManager.instance.categoriesSaveData[currentCategory].quesitonsCompleted < CategoryManager.instance.defaultCategories[currentCategory].questions.Count)
        {
            CategoryManager.instance.categoriesSaveData[currentCategory].quesitonsCompleted++;
        }
        if (!gameObject.GetComponent<ADManager>().removedADS)
        {
            gameObject.GetComponent<ADManager>().ShowRewardedAd(false);
            SaveLoadManager.instance.Save();
            NextQuestion();
        }
        else
        {
            SaveLoadManager.instance.Save();
            AudioManager.instance.PlayAudioClip(CheckpointSound);
            NextQuestion();
        }
    }

    /// <summary>
    /// Clearing gameStarted also stops Update from checking answers; the screen is switched by
    /// UIManager index.
    /// </summary>
    public void Pause()
    {
        gameStarted = false;
        UIManager.instance.ChangeUI(5);
    }

    public void UnPause()
    {
        gameStarted = true;
        UIManager.instance.ChangeUI(4);
    }

    /// <summary>
    /// Runs when NextQuestion finds no question left. A category not yet marked completed is
    /// marked, and unlocks the next one, only if every question is solved; a category already
    /// completed repeats the unlock and message when its count is full. The end screen is picked by
    /// UIManager index from these cases.
    /// </summary>
    public void GameOver()
    {
        gameStarted = false;
        if (!CategoryManager.instance.categoriesSaveData[currentCategory].categoryCompleted)
        {
            if (CategoryManager.instance.categoriesSaveData[currentCategory].quesitonsCompleted == CategoryManager.instance.defaultCategories[currentCategory].questions.Count)
            {
                CategoryManager.instance.categoriesSaveData[currentCategory].categoryCompleted = true;
                if (currentCategory + 1 < CategoryManager.instance.categoriesSaveData.Count)
                {
                    questionsUnlockedText.text = "You have unlocked the next category.";
                    CategoryManager.instance.categoriesSaveData[currentCategory + 1].categoryUnlocked = true;
                    CategoryManager.instance.categoriesSaveData[currentCategory].categoryCompleted = true;
                }
                else
                {
                    questionsUnlockedText.text = "You have completed the game.";
                }
                UIManager.instance.ChangeUI(8);
            }
            else
            {
                UIManager.instance.ChangeUI(7);
            }
        }
        else if (CategoryManager.instance.categoriesSaveData[currentCategory].categoryCompleted && CategoryManager.instance.categoriesSaveData[currentCategory].quesitonsCompleted <= questions.Count)
        {
            if (CategoryManager.instance.categoriesSaveData[currentCategory].quesitonsCompleted == CategoryManager.instance.defaultCategories[currentCategory].questions.Count)
            {
                CategoryManager.instance.categoriesSaveData[currentCategory].categoryCompleted = true;
                if (currentCategory + 1 < CategoryManager.instance.categoriesSaveData.Count)
                {
                    questionsUnlockedText.text = "You have unlocked the next category.";
                    CategoryManager.instance.categoriesSaveData[currentCategory + 1].categoryUnlocked = true;
                }
                else
                {
                    questionsUnlockedText.text = "You have completed the game.";
                }
                UIManager.instance.ChangeUI(7);
            }
            else
            {
                UIManager.instance.ChangeUI(6);
            }
        }
        else
        {
            UIManager.instance.ChangeUI(6);
        }

        // Counts this finished game toward the ad interval; ShowAD shows an ad only when the
        // counter reaches it.
        ADManager.instance.ShowAD();
        SaveLoadManager.instance.Save();
    }
}
