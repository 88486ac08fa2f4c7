/*
 * Checks a wordController loaded with its dictionary: counting shared letters, removing excluded
 * letters, deducing known and excluded letters from scored guesses, picking unsolved words,
 * looking up meanings and checking words.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in and the scripts' events are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WordControllerTests
{
    readonly wordController words;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with cleared prefs, "lang"
    /// set to 1 and a freshly loaded dictionary.
    /// </summary>
    public WordControllerTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("lang", 1);
        words = new GameObject("words").AddComponent<wordController>();
        words.loaddict(0);
    }

    [Fact]
    public void CountsDistinctSharedLetters()
    {
        // Shared letters count once each: "fox" and "off" share f and o, giving 2 although f
        // appears twice in "off".
        Assert.Equal(2, words.countlettersinword("fox", "off"));
        Assert.Equal(0, words.countlettersinword("fox", "cat"));
    }

    [Fact]
    public void ExcludedLettersLeaveTheListAndCountsStay()
    {
        words.addwordtooutletters("oo");
        Assert.Equal("o", words.outletters);
        // Excluded o is stripped from each word while the count after the space stays, so "dog 1"
        // becomes "dg 1".
        Assert.Equal("dg 1\nbx 1", words.converttoclearoutletters("dog 1\nbox 1"));
        Assert.Equal("", words.converttoclearoutletters(""));
    }

    [Fact]
    public void DeducesKnownThenExcludedLetters()
    {
        string[] lines = { "ab 2", "abc 2", "de 1" };
        // Both letters of "ab" score, so a and b are known; then "abc 2" leaves c excluded, and a
        // second pass finds nothing new.
        words.setknowletters(lines);
        Assert.Equal("ab", words.knowletters);
        Assert.True(words.setanyletters(lines));
        Assert.Equal("c", words.outletters);
        Assert.False(words.setanyletters(lines));
    }

    [Fact]
    public void PicksUnsolvedWordsUntilNoneIsLeft()
    {
        words._setwordsanylitters(3);
        var picked = new HashSet<string>();
        // An empty string ends the loop, and listing each pick upper-cased keeps it from being
        // picked again.
        for (string w = words._getwordanylitters(); w != string.Empty; w = words._getwordanylitters())
        {
            Assert.Equal(3, w.Length);
            Assert.DoesNotContain(w, new[] { "bee", "egg" });
            Assert.True(picked.Add(w));
            Assert.Equal(w, words.word);
            words.addWordtoByList(w.ToUpper());
        }
        Assert.Equal(20, picked.Count);
        Assert.True(words.check_word("bee"));
    }

    [Fact]
    public void FindsMeaningWhateverTheCase()
    {
        Assert.Equal("a small furry pet that purrs", words.findgetworddict("CAT"));
        Assert.Equal(string.Empty, words.findgetworddict("xyz"));
    }

    [Fact]
    public void ChecksDictionaryAndTriedWords()
    {
        Assert.True(words.check_word("garden"));
        Assert.False(words.check_word("gardens"));
        words.addwordletters("cat");
        words.addwordletters("dog");
        Assert.True(words._wordby("dog"));
        Assert.False(words._wordby("do"));
    }
}
