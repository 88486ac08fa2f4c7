/*
 * Animates page turns in a UI book made of Pages. A turn puts one page under CurSubPanel and
 * copies its sprite to backPageImage. A coroutine then turns CurPageLeft and backPageImage through
 * up to 90 degrees, gives CurSubPanel the opposite angle and sets shadow opposite backPageImage.
 * When the turn ends, the page returns to backparent and NextPageLayer stops blocking raycasts.
 * OpenPage drives menu jumps and raises prevflipPageNCurent before the turn and
 * postflipPageNCurent after it; startpageup and startpagedown run single turns without either
 * event. Start must run first, because it sets parent and delaySpeed, which every turn relies on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class flipPage : MonoBehaviour
{
    /// <summary>
    /// Both start as empty delegates, so they can be invoked with no subscribers; the argument is
    /// the target page index.
    /// </summary>
    public static System.Action<int> prevflipPageNCurent = delegate {};
    public static System.Action<int> postflipPageNCurent = delegate {};
    [SerializeField] private Transform parent;
    public GameObject backPageStock;
    public GameObject backPageStockShadow;
    public GameObject[] Pages;
    /// <summary>
    /// Index of the page shown; OpenPage compares each request with it and overwrites it at once,
    /// before the turn has finished.
    /// </summary>
    public int nlastopenpage;
    public int npage;
    public GameObject outpanel;
    public Transform backparent;
    public GameObject firstpage;
    public GameObject CurPageLeft; //сама страница которая открывается или закрывается
    public GameObject CurSubPanel; //контейнер в котором хранятся страницы
    public GameObject NextPageLayer; //кнопка по которой нужно ловить раскрытие книги
    public Image backPageImage; //изображение которое показывается из-за переворачивающийся страницы
    public GameObject shadow; //обьект тени от страницы при переворачивании
    /// <summary>
    /// This is the progress of the current turn, from 0 to 1; times 90 it gives the angle in
    /// degrees, so 0.5 means 45.
    /// </summary>
    public float delayDurationFlip;//задержка анимации при переворачивании (изменяемое значение)
    public float begindelayspeed = 5; //"скорость" при перевороте первой страницы
    public float continuedelayspeed = 1;//задержка анимации при переворачивании при всех остальных попытках перевернуть
    /// <summary>
    /// The number of seconds one turn takes, because each frame adds deltaTime / delaySpeed to the
    /// progress: 5 gives a five-second turn. A value of zero gives infinity, which the clamp cuts
    /// to one frame.
    /// </summary>
    private float delaySpeed = 1; //текущая задержка анимации при переворачивании(нью значение)

    public delegate void flipPageAction();
    
    /// <summary>
    /// Sizes every turning element to the rect of parent and centres it. CurPageLeft and the
    /// shadows are as wide as the diagonal, so the page still covers the panel from corner to
    /// corner while rotated. Example: W 300 and H 400 give a width of 500.
    /// </summary>
    public void backpagechangeresizesize()
    {
         float W = parent.GetComponent<RectTransform>().rect.width;
         float H = parent.GetComponent<RectTransform>().rect.height;
         backPageImage.GetComponent<RectTransform>().sizeDelta = new Vector2(W, H);
         backPageImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
         NextPageLayer.GetComponent<RectTransform>().sizeDelta =
             new Vector2(W, H);
         NextPageLayer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
         CurSubPanel.GetComponent<RectTransform>().sizeDelta =
             new Vector2(W, H);
         CurSubPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
         CurPageLeft.GetComponent<RectTransform>().sizeDelta =
             new Vector2(Mathf.Sqrt(Mathf.Pow(H, 2) + Mathf.Pow(W, 2)), H);
        CurPageLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        shadow.GetComponent<RectTransform>().sizeDelta =
            new Vector2(Mathf.Sqrt(Mathf.Pow(H, 2) + Mathf.Pow(W, 2)), 300);
        shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        backPageStock.GetComponent<RectTransform>().sizeDelta = new Vector2(W, H);
        backPageStock.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        backPageStockShadow.GetComponent<RectTransform>().sizeDelta =
            new Vector2(Mathf.Sqrt(Mathf.Pow(H, 2) + Mathf.Pow(W, 2)), 300);
        backPageStockShadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    
    /// <summary>
    /// Menu jump to any page index. topage must be a valid index into Pages; equal to nlastopenpage
    /// it does nothing.
    /// </summary>
    public void OpenPage(int topage) //функция вызываемая из меню
    {
        // A request for the page already shown returns before any event or state change.
        if (topage == nlastopenpage) return;
        npage = topage;
        // Subscribers hear of the new index before any object is moved or activated.
        prevflipPageNCurent(topage);
        // Cuts off any turn still running. Its ending, which moves the page out of CurSubPanel and
        // hides outpanel, is done here instead.
        StopAllCoroutines();
        // A child left here is the page of the turn that was just stopped.
        if (CurSubPanel.transform.childCount > 0)
        {
            outpanel.SetActive(false);
            CurSubPanel.transform.GetChild(0).SetParent(backparent);
        }
        // Going forward, the old page sits in CurSubPanel and turns away from 0 to 90 degrees,
        // uncovering the new page. Going back, the new page sits in CurSubPanel and turns in from
        // 90 to 0 over the old one.
        if (topage > nlastopenpage)
        {
            backpagechangeresizesize();
            Pages[npage].SetActive(true);
            Pages[nlastopenpage].SetActive(true);
            // The coroutine hides this page at the end of the turn.
            outpanel = Pages[nlastopenpage];
            Pages[nlastopenpage].transform.SetParent(CurSubPanel.transform);
            backPageImage.GetComponent<Image>().sprite = Pages[nlastopenpage].GetComponent<Image>().sprite;
            //флипаем страницу за дань
            StartCoroutine(startToLeftFlip());
        }
        else
        {
            backpagechangeresizesize();
            Pages[npage].SetActive(true);
            Pages[nlastopenpage].SetActive(true);
            outpanel = Pages[nlastopenpage];
            Pages[npage].transform.SetParent(CurSubPanel.transform);
            backPageImage.GetComponent<Image>().sprite = Pages[npage].GetComponent<Image>().sprite;
            //флипаем страницу з зад
            StartCoroutine(startToRightFlip());
        }
        // Set before the coroutine ends, so a second call during a turn compares against this
        // target.
        nlastopenpage = topage;
    }
    
    void Start()
    {
        // backpagechangeresizesize reads this field, so turns depend on Start having run.
        parent = CurPageLeft.transform.parent;
        // The first turn is slow until a menu turn finishes and switches to continuedelayspeed.
        delaySpeed = begindelayspeed;
        outpanel = firstpage;
        outpanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        
        float W = parent.GetComponent<RectTransform>().rect.width;
        float H = parent.GetComponent<RectTransform>().rect.height;
        //ставим размер колоды для управления страницами
        NextPageLayer.GetComponent<RectTransform>().sizeDelta =
            new Vector2(W, H);
        NextPageLayer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        
        CurSubPanel.GetComponent<RectTransform>().sizeDelta =
            new Vector2(W, H);
        CurSubPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        
        CurPageLeft.GetComponent<RectTransform>().sizeDelta =
            new Vector2(Mathf.Sqrt(Mathf.Pow(H, 2) + Mathf.Pow(W, 2)), H);
        CurPageLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        shadow.GetComponent<RectTransform>().sizeDelta =
            new Vector2(Mathf.Sqrt(Mathf.Pow(H, 2) + Mathf.Pow(W, 2)), 300);
        shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        backPageImage.GetComponent<RectTransform>().sizeDelta = new Vector2(W, H);
        backPageImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        backPageStock.GetComponent<RectTransform>().sizeDelta = new Vector2(W, H);
        backPageStock.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        backPageStockShadow.GetComponent<RectTransform>().sizeDelta =
            new Vector2(Mathf.Sqrt(Mathf.Pow(H, 2) + Mathf.Pow(W, 2)), 300);
        backPageStockShadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // Stays hidden until a forward menu turn finishes, when startToLeftFlip shows it.
        backPageStock.SetActive(false);
    }

    /// <summary>
    /// Turns givepage forward once, at the current delaySpeed. It raises no event and leaves npage,
    /// nlastopenpage and outpanel unchanged.
    /// </summary>
    public void startpageup(GameObject givepage) //одиночная анимация startup 
    {
        StopAllCoroutines();
        backpagechangeresizesize();
        givepage.transform.SetParent(CurSubPanel.transform);
        backPageImage.GetComponent<Image>().sprite = givepage.GetComponent<Image>().sprite;
        givepage.SetActive(true);
        StartCoroutine(startToLeftFlipSingle());
    }

    /// <summary>
    /// Turns givepage back into place once, from 90 to 0 degrees, with no event and no change to
    /// page indices.
    /// </summary>
    public void startpagedown(GameObject givepage) //одиночная анимация startdown
    {
        StopAllCoroutines();
        backpagechangeresizesize();
        givepage.transform.SetParent(CurSubPanel.transform);
        backPageImage.GetComponent<Image>().sprite = givepage.GetComponent<Image>().sprite;
        givepage.SetActive(true);
        StartCoroutine(startToRightFlipSingle());
    }
    
    /// <summary>
    /// Forward menu turn: progress goes from 0 to 1. At 60 frames per second and a delaySpeed of 1,
    /// it takes about 60 frames; halfway there, CurPageLeft is at 45 and CurSubPanel at -45.
    /// </summary>
    IEnumerator startToLeftFlip() //анимация распахивания страницы слева на право
    {
        // Blocks clicks to whatever lies behind NextPageLayer until the turn ends.
        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = true;
        delayDurationFlip = 0;
        while (delayDurationFlip < 1)
        {
            delayDurationFlip += Time.deltaTime / delaySpeed;
            // The clamp makes the last frame land on exactly 90 degrees.
            if (delayDurationFlip > 1) delayDurationFlip = 1;
            CurPageLeft.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            backPageImage.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            CurSubPanel.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -(delayDurationFlip * 90));
            // The shadow is given the negative of the angle read back from backPageImage.
            shadow.GetComponent<RectTransform>().localEulerAngles =
                new Vector3(0, 0, -backPageImage.GetComponent<RectTransform>().localEulerAngles.z);
            yield return null;
        }

        // OpenPage may already have moved the child out after a stopped turn, hence the check.
        if (CurSubPanel.transform.childCount > 0)
            CurSubPanel.transform.GetChild(0).SetParent(backparent);

        // Hides the page that was shown before the jump; the new page was activated in OpenPage.
        outpanel.SetActive(false);
        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Only the first finished menu turn uses the starting delay. Every later one uses
        // continuedelayspeed.
        delaySpeed = continuedelayspeed;
        // npage is still the target set by OpenPage, because no other method writes it.
        postflipPageNCurent(npage); 
        // Only forward menu turns show backPageStock; the backward turn leaves it as it is.
        backPageStock.SetActive(true);
        yield return null;
    }
    
    /// <summary>
    /// Backward menu turn: progress goes from 1 to 0, so the page in CurSubPanel comes down from 90
    /// degrees to lie flat.
    /// </summary>
    IEnumerator startToRightFlip()//анимация распахивания страницы справа на лево
    {
        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = true;
        delayDurationFlip = 1;
        while (delayDurationFlip > 0)
        {
            delayDurationFlip -= Time.deltaTime / delaySpeed;
            // The clamp makes the last frame land on exactly 0 degrees.
            if (delayDurationFlip < 0) delayDurationFlip = 0;
            CurPageLeft.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            backPageImage.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            CurSubPanel.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -(delayDurationFlip * 90));
            shadow.GetComponent<RectTransform>().localEulerAngles =
                new Vector3(0, 0, -backPageImage.GetComponent<RectTransform>().localEulerAngles.z);
            yield return null;
        }

        if (CurSubPanel.transform.childCount > 0)
            CurSubPanel.transform.GetChild(0).SetParent(backparent);
       
        // outpanel is the old page here too, hidden now that the new page covers it.
        outpanel.SetActive(false);
        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = false;
        delaySpeed = continuedelayspeed;
        postflipPageNCurent(npage); 
        yield return null;
    }

    /// <summary>
    /// Same motion as startToLeftFlip. It does not touch outpanel, delaySpeed or backPageStock, and
    /// it raises no event.
    /// </summary>
    IEnumerator startToLeftFlipSingle()//анимация обычного перелистывания страницы
    {
        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = true;
        delayDurationFlip = 0;
        while (delayDurationFlip < 1)
        {
            delayDurationFlip += Time.deltaTime / delaySpeed;
            if (delayDurationFlip > 1) delayDurationFlip = 1;
            CurPageLeft.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            backPageImage.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            CurSubPanel.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -(delayDurationFlip * 90));
            shadow.GetComponent<RectTransform>().localEulerAngles =
                new Vector3(0, 0, -backPageImage.GetComponent<RectTransform>().localEulerAngles.z);
            yield return null;
        }

        if (CurSubPanel.transform.childCount > 0)
        {
            // The page that turned away is deactivated before it returns to backparent, so it no
            // longer shows.
            CurSubPanel.transform.GetChild(0).gameObject.SetActive(false);
            CurSubPanel.transform.GetChild(0).SetParent(backparent);
        }

        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = false;
        yield return null;
    }
    
    /// <summary>
    /// Same motion as startToRightFlip, without events or changes to shared state.
    /// </summary>
    IEnumerator startToRightFlipSingle()//анимация обычного перелистывания страницы
    {
        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = true;
        delayDurationFlip = 1;
        while (delayDurationFlip > 0)
        {
            delayDurationFlip -= Time.deltaTime / delaySpeed;
            if (delayDurationFlip < 0) delayDurationFlip = 0;
            CurPageLeft.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            backPageImage.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, delayDurationFlip * 90);
            CurSubPanel.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -(delayDurationFlip * 90));
            shadow.GetComponent<RectTransform>().localEulerAngles =
                new Vector3(0, 0, -backPageImage.GetComponent<RectTransform>().localEulerAngles.z);
            yield return null;
        }

        if (CurSubPanel.transform.childCount > 0)
        {
            // The page returns to backparent still active, since after this turn it is the one
            // shown.
            CurSubPanel.transform.GetChild(0).SetParent(backparent);
        }

        NextPageLayer.GetComponent<CanvasGroup>().blocksRaycasts = false;
        yield return null;
    }
}
