/*
 * Shows a top-ten table for one field size, read from a record string in PlayerPrefs under
 * "loadtabletop" plus that size. Rows are separated by ';' and fields by ','. Rows are sorted by
 * rating, at most ten are built from a prefab, and only those rows are written back, so entries
 * past the tenth are dropped from storage. A row whose seventh field is "1" is highlighted and
 * saved back with "0", so it is highlighted only the first time the table is drawn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Linq;

public class recorstop10 : MonoBehaviour
{
    public GameObject scrollcontent;
    public GameObject prefabTableRow;
    /// <summary>
    /// Key suffix used until setfieldsize is called; setfieldsize stores its argument plus 2, e.g.
    /// 3 gives the key "loadtabletop5".
    /// </summary>
    private int fieldsize = 5;

    /// <summary>
    /// Row objects currently on screen, kept so they can be destroyed before a rebuild or a clear.
    /// </summary>
    private ArrayList array_items = new ArrayList();

    public void setfieldsize(int fz)
    {
        fieldsize = fz + 2;
        var wordleft = PlayerPrefs.GetString("loadtabletop" + fieldsize.ToString());
        makewordleftlist(wordleft);
    }

    /// <summary>
    /// Redraws on every enable, which also rewrites the stored string and clears any pending
    /// highlight flags.
    /// </summary>
    private void OnEnable()
    {
        var wordleft = PlayerPrefs.GetString("loadtabletop" + fieldsize.ToString());
        makewordleftlist(wordleft);
    }

    public void cleartop()
    {
        // An empty string is stored rather than the key deleted, so the next load stops at the
        // empty check.
        PlayerPrefs.SetString("loadtabletop" + fieldsize.ToString(), string.Empty);
        PlayerPrefs.Save();
        clearcontentlist();
    }

    private void clearcontentlist()
    {
        foreach (GameObject gameObject in array_items)
        {
            Destroy(gameObject);
        }
        array_items.Clear();
    }

    private void makewordleftlist(string wordleft)
    {
        //clear
        foreach (GameObject gameObject in array_items)
        {
            Destroy(gameObject);
        }
        array_items.Clear();

        // An empty or missing record (GetString returns an empty string by default) shows no rows
        // and leaves storage unchanged.
        if (wordleft.Length <= 0) return;

        var array_list_sourse = wordleft.Split(';');     //converted from text to array_list

        ArrayList arrayList = new ArrayList(array_list_sourse);  //for sorting only
        // Highest rating first; for equal ratings the earlier timestamp comes first.
        arrayList.Sort(new sortByRating());

        //prepare
        var prefheight = prefabTableRow.GetComponent<RectTransform>().rect.height;
        var prefwidth = prefabTableRow.GetComponent<RectTransform>().rect.width;
        scrollcontent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        ArrayList wordleft_array_list = new ArrayList();
        //create
        for (int i = 0, j = 0; i < arrayList.Count && j < 10; i++)
        {
            // i and j advance together, so j only caps the table at ten rows.
            var pf = Instantiate(prefabTableRow, new Vector3(0, 0, 0), Quaternion.identity);
            pf.transform.SetParent(scrollcontent.transform, false);

            array_items.Add(pf);

            // Field 0 and fields 2 to 4 go to text columns, field 1 to the stars, field 5 is the
            // timestamp and field 6 the highlight flag, so each row needs at least seven fields.
            ArrayList ar_list = new ArrayList(arrayList[i].ToString().Split(','));

            // The stored time includes milliseconds; the displayed copy drops the .fff part.
            DateTime dateTime = DateTime.ParseExact(
                (string)ar_list[5],
                 "dd.MM.yy HH:mm:ss.fff", null);

            string sDT = dateTime.ToString("dd.MM.yy HH:mm:ss");

            // Each row's background starts fully transparent, and a flagged row gets alpha 0.3.
            var pf_img_col = pf.GetComponent<Image>().color;
            pf_img_col.a = 0f;
            pf.GetComponent<Image>().color = pf_img_col;
            if (ar_list[6].ToString() == "1")
            {
                pf_img_col.a = 0.3f;
                pf.GetComponent<Image>().color = pf_img_col;
                // Resetting the flag here means the record written back below no longer highlights
                // this row.
                ar_list[6] = "0";
            }

            pf.transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
            pf.transform.GetChild(1).GetComponent<Text>().text = ar_list[0].ToString();
            pf.transform.GetChild(2).GetComponent<ratingstarcontroller>().rating(ar_list[1].ToString());
            pf.transform.GetChild(3).GetComponent<Text>().text = ar_list[2].ToString();
            pf.transform.GetChild(4).GetComponent<Text>().text = ar_list[3].ToString();
            pf.transform.GetChild(5).GetComponent<Text>().text = ar_list[4].ToString();
            pf.transform.GetChild(6).GetComponent<Text>().text = sDT;

            // Rejoining the fields, including the reset flag, keeps each saved row in the same
            // comma format it was read in.
            string[] allString = ar_list.Cast<string>().ToArray();
            string stringWithCommas = string.Join(",", allString);
            wordleft_array_list.Add(stringWithCommas);

            j++;
        }

        //possition
        for (int i = 0; i < array_items.Count; i++)
        {
            // Rows are centred half a row down: with height 50, row 0 sits at -25 and row 2 at
            // -125.
            var pos = -(prefheight * i) - (prefheight / 2);
            ((GameObject)array_items[i]).GetComponent<RectTransform>().anchoredPosition = new Vector3(0, pos, 0);
        }

        // Height covers all rows plus half a row, e.g. 3 rows of 50 give 175.
        scrollcontent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (array_items.Count) * prefheight + (prefheight / 2));

        //write modify local
        string allrow = string.Empty;
        for (int i = 0; i < wordleft_array_list.Count; i++)
        {
            if (allrow == string.Empty)
            {
                allrow = wordleft_array_list[i].ToString();
            }
            else
            {
                allrow = allrow + ";" + wordleft_array_list[i].ToString();
            }
        }
        // Storage now holds only the shown rows, in sorted order.
        PlayerPrefs.SetString("loadtabletop" + fieldsize.ToString(), allrow);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Compares two raw row strings by the float in field 1, higher first, then by the timestamp in
    /// field 5, earlier first. Both fields are split and parsed again on every comparison.
    /// </summary>
    public class sortByRating : IComparer
    {
        int IComparer.Compare(System.Object a, System.Object b)
        {
            float rowa = float.Parse(a.ToString().Split(',')[1]);
            float rowb = float.Parse(b.ToString().Split(',')[1]);

            DateTime dtrowa = DateTime.ParseExact(
               a.ToString().Split(',')[5],
                 "dd.MM.yy HH:mm:ss.fff", null);
            DateTime dtrowb = DateTime.ParseExact(
              b.ToString().Split(',')[5],
                "dd.MM.yy HH:mm:ss.fff", null);

            if (rowa < rowb)
            {
                return 1;
            }
            else if (rowa > rowb)
            {
                return -1;
            }
            else if (rowa == rowb)
            {
                return DateTime.Compare(dtrowa, dtrowb);
            }

            // Reached only when a rating is NaN, since any pair of ordinary numbers takes one of
            // the branches above.
            return 0;
        }
    }
}
