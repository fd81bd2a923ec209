/*
 * Reveals the current level's message one character at a time in a UI Text. Start takes the
 * message from LevelManager, with levels counted from 1 and the list from 0. The coroutine waits
 * LetterToLetterDelay before the first character and after each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TypeWriter_CS : MonoBehaviour
{
    public static TypeWriter_CS myScript;

    public float LetterToLetterDelay;
    public string Word;

    private string CurrentWord;

    public Text Text_Show;

    void Awake()
    {
        myScript = this;
    }

    void Start()
    {
        Word = LevelManager._instance.ms_LvlObjmsgs[StaticVariables.mi_CurrentLevel - 1];
        StartTyping();
    }

    public void StartTyping()
    {
        StartCoroutine("TypeWriterEffect", Word);
    }

    public IEnumerator TypeWriterEffect(string TextToType)
    {
        yield return new WaitForSeconds(LetterToLetterDelay);

        foreach (char ch in Word.ToCharArray())
        {
            // If Word is replaced while typing, the run stops at the next character.
            if (Word != TextToType)
                yield break;

            CurrentWord = CurrentWord + ch;
            PushChar();
            yield return new WaitForSeconds(LetterToLetterDelay);
        }

    }

    private void PushChar()
    {
        Text_Show.text = CurrentWord;
    }
}
