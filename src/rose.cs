/*
 * Computer player for a square letter grid stored row by row in a string, with '_' for empty
 * cells. It looks for an unused word that can be made by placing one new letter in an empty cell
 * next to an existing letter and tracing the other letters through neighbouring cells. run_cpu
 * filters the words with find_str, vtme_fieldprepare builds the state of each cell, and intellect
 * searches for a path. turn_cpu passes the result to one of two static callbacks: a dictionary
 * with the word, the placed letter, its cell and the ordered cell list, or null if no word fits.
 * sum_pole, the grid side, is shared state that turn_cpu sets before the search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rose : MonoBehaviour
{
    /// <summary>
    /// Per-cell search state: be means the cell is still free for the current path, flag marks an
    /// empty cell next to a letter, l is the cell's character, tag its index, and path the word
    /// position assigned to it ("_" for none, a number for a traced letter, "p-" plus the position
    /// for the placed letter).
    /// </summary>
    private class vtme
    {
        public bool be;
        public bool flag;
        public char l;
        public int tag;
        public bool select;
        public string path;
        public vtme()
        {
            this.be = true;
            this.flag = false;
            this.l = '_';
            this.tag = 0;
            this.select = false;    //выбрана
            this.path = "_";
        }
    }
    public delegate void roseAction();
    /// <summary>
    /// Static, so listeners subscribe without a reference to this component; the no-op default
    /// makes a call with no subscribers do nothing.
    /// </summary>
    public static Action<Dictionary<string, string>> roseActionResultat = (a) => { };
    /// <summary>
    /// Receives results of requests made with action "help" instead of normal turns.
    /// </summary>
    public static Action<Dictionary<string, string>> roseActionHelpResultat = (a) => { };

    /// <summary>
    /// Grid side length, read by every index calculation as row * sum_pole + column.
    /// </summary>
    private int sum_pole = 0;
    /// <summary>
    /// A positive value replaces the level argument in turn_cpu.
    /// </summary>
    public int currentlevel;

    public void turn_cpu(string thisfield, ArrayList thisfield_array_words, ArrayList thisfield_withoutwords, int level, string firstword, string action = "")
    {
        // A 5-letter firstword means a 5x5 grid, so thisfield is read as 25 cells.
        sum_pole = firstword.Length;

        if (currentlevel > 0)
        {
            level = currentlevel;
        }

        if (action == "help")
        {
            // A null result, meaning no word was found, is passed to the callback unchanged.
            roseActionHelpResultat(run_cpu(thisfield, thisfield_array_words, thisfield_withoutwords, level));
        }
        else
        {
            roseActionResultat(run_cpu(thisfield, thisfield_array_words, thisfield_withoutwords, level));
        }
    }

    /// <summary>
    /// Exact, case-sensitive match; run_cpu upper-cases each candidate, so a used word is skipped
    /// only if it is stored in upper case.
    /// </summary>
    private bool find_by_word(string thisword, ArrayList thisby_array_words)
    {
        for (int i = 0; i < thisby_array_words.Count; i++)
        {
            if (thisby_array_words[i].ToString() == thisword) return true;
        }
        return false;
    }

    //***по словарю
    private Dictionary<string, string> run_cpu(string thisfield, ArrayList thisarray_words, ArrayList by_array_words, int level)
    {
        // Built once per turn; intellect resets be and path for each start cell, while flag and l
        // do not change.
        ArrayList fieldprep = vtme_fieldprepare(thisfield);

        Dictionary<string, string> sr;

        int taglenwordall = 0;
        // Words are tried in list order, and the first one that can be placed is returned.
        for (; taglenwordall < thisarray_words.Count; taglenwordall++)
        {
            string iword = thisarray_words[taglenwordall].ToString().ToUpper();

            if (find_by_word(iword, by_array_words)) continue; //don't repeat the word

            // find_str returns 200 to skip the word, 0 to 99 for the index of the one letter
            // missing from the field, and 100 when every letter is already on the field.
            int nomer_pos = find_str(thisfield, iword, level);

            if (nomer_pos == 200) continue;

            if (nomer_pos >= 0 && nomer_pos < 100)
            {
                // Only the missing letter can be the new one, so only that word position is tried
                // as the placed cell.
                sr = intellect(fieldprep, iword, nomer_pos);
                if (sr != null) return sr;
            }
            else
            {
                if (nomer_pos == 100)
                {
                    // Any letter may be the placed one, so each position is tried in turn.
                    for (int i = 0; i < iword.Length; i++)
                    {
                        sr = intellect(fieldprep, iword, i);
                        if (sr != null) return sr;
                    }
                }
            }
        }

        return null;
    }

    private ArrayList vtme_fieldprepare(string thisfield)
    {
        // One entry per character of thisfield, with the same index as the string.
        ArrayList fieldprepare = new ArrayList();
        for (int i = 0; i < thisfield.Length; i++)
        {
            vtme vt_me = new vtme();
            vt_me.be = true;
            vt_me.flag = false;//vpisivat li
            vt_me.l = thisfield[i];
            vt_me.tag = i;
            vt_me.select = false;//vibrana
            vt_me.path = "_";
            fieldprepare.Add(vt_me);
        }

        // Flags each empty side neighbour of an occupied cell; on a 5x5 grid a letter at 12 flags
        // 11, 13, 7 and 17 if they are empty. Diagonals are not flagged, and the bounds checks
        // stop a row from wrapping into the next.
        for (int i = 0; i < sum_pole; i++)
            for (int j = 0; j < sum_pole; j++)
            {
                if (((vtme)fieldprepare[(j) + i * sum_pole]).l != '_')
                {
                    if ((j > 0) && (thisfield[(j - 1) + i * sum_pole] == '_')) ((vtme)fieldprepare[(j - 1) + i * sum_pole]).flag = true; // доступно заполнить
                    if ((j < sum_pole - 1) && (thisfield[(j + 1) + i * sum_pole] == '_')) ((vtme)fieldprepare[(j + 1) + i * sum_pole]).flag = true;
                    if ((i > 0) && (thisfield[j + (i - 1) * sum_pole] == '_')) ((vtme)fieldprepare[j + (i - 1) * sum_pole]).flag = true;
                    if ((i < sum_pole - 1) && (thisfield[j + (i + 1) * sum_pole] == '_')) ((vtme)fieldprepare[j + (i + 1) * sum_pole]).flag = true;
                }
            }
        return fieldprepare;
    }

    /// <summary>
    /// Tries each flagged cell as the home of iword[pozition]. From there it walks forward through
    /// the word, then back from the same cell, stepping to a side neighbour that holds the next
    /// letter. The search is greedy with no backtracking, so a word that needs a different branch
    /// is missed.
    /// </summary>
    private Dictionary<string, string> intellect(ArrayList fieldprep, string iword, int pozition)
    {
        // j is the column and i the row of the cell the walk currently stands on.
        int j = 0; // координаты
        int i = 0;
        int lenword = iword.Length;
        bool sw;

        for (int k = 0; k < sum_pole; k++)    // - x
            for (int l = 0; l < sum_pole; l++)    //|
            {
                // fieldprep is reused across start cells and across calls from run_cpu, so marks
                // from a failed attempt are cleared first.
                for (int m = 0; m < fieldprep.Count; m++)
                {
                    ((vtme)fieldprep[m]).be = true;
                    ((vtme)fieldprep[m]).path = "_"; // "_"
                }

                j = l;//окончание
                i = k;
                sw = true;
                //  25 26 27 28 29
                //  20 21 22 23 24 = 27 28 29 24 23 22 21 20 15 10 (если k =2  l =2 ) ++ -- ++ -- --
                //  15 16 17 18 19
                //  10 11 12 13 14
                //   5  6  7  8  9
                //   0  1  2  3  4
                if (((vtme)fieldprep[l + k * sum_pole]).flag) // iсли можно вставить
                {
                    ((vtme)fieldprep[l + k * sum_pole]).path = "p-" + pozition;
                    // Each later letter is matched against neighbours in a fixed order: column +1,
                    // column -1, row +1, row -1. The first match is taken and marked as used.
                    for (int n = pozition + 1; n < lenword; n++)  //вперёд .для буквы
                    {
                        if ((j < sum_pole - 1) && (((vtme)fieldprep[(j + 1) + i * sum_pole]).l == iword[n]) && (((vtme)fieldprep[(j + 1) + i * sum_pole]).be))
                        {
                            ((vtme)fieldprep[(j + 1) + i * sum_pole]).be = false;
                            ((vtme)fieldprep[(j + 1) + i * sum_pole]).path = n.ToString();// - x
                            j++;//работает
                        }
                        else if ((j > 0) && (((vtme)fieldprep[(j - 1) + i * sum_pole]).l == iword[n]) && (((vtme)fieldprep[(j - 1) + i * sum_pole]).be))
                        {
                            ((vtme)fieldprep[(j - 1) + i * sum_pole]).be = false;
                            ((vtme)fieldprep[(j - 1) + i * sum_pole]).path = n.ToString();
                            j--;
                        }
                        else if ((i < sum_pole - 1) && (((vtme)fieldprep[j + (i + 1) * sum_pole]).l == iword[n]) && (((vtme)fieldprep[j + (i + 1) * sum_pole]).be))
                        {
                            ((vtme)fieldprep[j + (i + 1) * sum_pole]).be = false;
                            ((vtme)fieldprep[j + (i + 1) * sum_pole]).path = n.ToString(); // | y
                            i++;//работает тоже
                        }
                        else if ((i > 0) && (((vtme)fieldprep[j + (i - 1) * sum_pole]).l == iword[n]) && (((vtme)fieldprep[j + (i - 1) * sum_pole]).be))
                        {
                            ((vtme)fieldprep[j + (i - 1) * sum_pole]).be = false;
                            ((vtme)fieldprep[j + (i - 1) * sum_pole]).path = n.ToString();
                            i--;
                        }
                        else
                        {
                            // A letter with no usable neighbour ends this start cell, and the
                            // outer loops move on.
                            sw = false;
                            break;
                        }
                    }

                    if (sw)
                    {
                        // The backward walk starts again from the placed cell, so the word can
                        // extend on both sides of it; cells used going forward stay marked and
                        // cannot be reused.
                        j = l;//обнуляем координаты
                        i = k; //сохранить 
                        // For a 5-letter word with pozition 2, the forward walk placed positions 3
                        // and 4, and this one places 1, then 0.
                        for (int n = pozition - 1; n >= 0; n--)  //назад
                        {
                            if ((j < sum_pole - 1) && (((vtme)fieldprep[(j + 1) + i * sum_pole]).l == iword[n]) && (((vtme)fieldprep[(j + 1) + i * sum_pole]).be))
                            {
                                ((vtme)fieldprep[(j + 1) + i * sum_pole]).be = false;
                                ((vtme)fieldprep[(j + 1) + i * sum_pole]).path = n.ToString();
                                j++;//работает
                            }
                            else if ((j > 0) && (((vtme)fieldprep[(j - 1) + i * sum_pole]).l == iword[n]) && (((vtme)fieldprep[(j - 1) + i * sum_pole]).be))
                            {
                                ((vtme)fieldprep[(j - 1) + i * sum_pole]).be = false;
                                ((vtme)fieldprep[(j - 1) + i * sum_pole]).path = n.ToString();
                                j--;
                            }
                            else if ((i < sum_pole - 1) && (((vtme)fieldprep[j + (i + 1) * sum_pole]).l == iword[n]) && (((vtme)fieldprep[j + (i + 1) * sum_pole]).be))
                            {
                                ((vtme)fieldprep[j + (i + 1) * sum_pole]).be = false;
                                ((vtme)fieldprep[j + (i + 1) * sum_pole]).path = n.ToString();
                                i++;//работает тоже
                            }
                            else if ((i > 0) && (((vtme)fieldprep[j + (i - 1) * sum_pole]).l == iword[n]) && (((vtme)fieldprep[j + (i - 1) * sum_pole]).be))
                            {
                                ((vtme)fieldprep[j + (i - 1) * sum_pole]).be = false;
                                ((vtme)fieldprep[j + (i - 1) * sum_pole]).path = n.ToString();
                                i--;
                            }
                            else
                            {
                                sw = false;
                                break;
                            }
                        }
                    }

                    if (sw)
                    {
                        string sd = string.Empty;
                        // Lists cells in word order: for each n it appends the cell whose path is
                        // n, or "p-" plus the cell index for the placed cell. E.g. "11,p-12,17,22"
                        // when the new letter at cell 12 is the word's second.
                        for (int n = 0; n < (sum_pole * sum_pole); n++)
                        {
                            for (int p = 0; p < (sum_pole * sum_pole); p++)
                            {
                                string build_path = ((vtme)fieldprep[p]).path;
                                if (build_path == n.ToString())
                                {
                                    if (sd == string.Empty)
                                    {
                                        sd = p.ToString();
                                    }
                                    else
                                    {
                                        sd = sd + "," + p;
                                    }
                                    continue;
                                }
                                // Only the placed cell's path contains '-', so just that cell can
                                // match here.
                                if (build_path.Split('-').Length > 1)
                                {
                                    if (build_path.Split('-')[1] == n.ToString())
                                    {
                                        if (sd == string.Empty)
                                        {
                                            sd = "p-" + p.ToString();
                                        }
                                        else
                                        {
                                            sd = sd + ",p-" + p;
                                        }
                                    }
                                }
                            }
                        }

                        // word is the upper-cased word, l the placed letter, pos the placed cell's
                        // index, and turnresult the ordered cell list.
                        Dictionary<string, string> temp_dictionary = new Dictionary<string, string>();
                        temp_dictionary.Add("word", iword);
                        temp_dictionary.Add("l", iword[pozition].ToString());
                        temp_dictionary.Add("pos", ((vtme)fieldprep[(l) + k * sum_pole]).tag.ToString());
                        temp_dictionary.Add("turnresult", sd);
                        return temp_dictionary;
                    }
                }
            }

        return null;
    }

    private int find_str(string thisfield, string thisword, int level)
    {
        string fieldisl = thisfield.Replace("_", string.Empty); //получаем только занятые буквами ячейки
        string fullWord = thisword;
        // Skips the word if it is longer than the letters on the field plus the one to be placed,
        // or longer than level.
        if (fieldisl.Length + 1 < thisword.Length || thisword.Length > level) //view here word corresponding level section
            return 200;
        // Removes every occurrence of each field letter, so one field letter covers repeats: with
        // field letters "ABC", "ABBA" reduces to empty and gives 100.
        for (int i = 0; i < fieldisl.Length; i++)
        {
            if (thisword.Length > 0)
                thisword = thisword.Replace(fieldisl[i].ToString(), string.Empty);
        }
        // Two or more letters left over, including a repeated missing letter such as "CC", cannot
        // be made with one placement.
        if (thisword.Length > 1)
            return 200;
        if (thisword.Length == 0)
            return 100; //в ри нулевом возвращаится весь цикл по первой фиксированной букве 
        // One letter left: its first index in the word is the only position the new letter can
        // take.
        if (thisword.Length == 1)
            return fullWord.IndexOf(thisword);
        return 200;
    }
}
