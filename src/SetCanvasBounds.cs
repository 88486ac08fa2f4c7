/*
 * Stretches the panel's anchors over a screen rectangle when the component wakes. GetSafeArea
 * returns the whole screen in pixels, and ApplySafeArea divides its corners by the screen size to
 * get normalized anchors. lastSafeArea remembers the last area applied, and Awake calls
 * ApplySafeArea only when the new area differs from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform canvas; 
    public RectTransform panel; 
    Rect lastSafeArea = new Rect(0f, 0f, 0f, 0f);

    Rect GetSafeArea()
    {
        float startX = 0f;
        float startY = 0f;
        float widthX = Screen.width;
        float heightY = Screen.height;

        return new Rect(startX, startY, widthX, heightY);
    }

    void Start()
    {
    }

    void ApplySafeArea(Rect area)
    {
        // Переводим координаты пикселей в нормализованные координаты (деление Screen.width и Screen.height)
        Vector2 anchorMinTemp = area.position;
        // For the full screen, e.g. 1080x1920, the corners become (0,0) and (1,1) after division,
        // so the panel covers the whole canvas.
        Vector2 anchorMaxTemp = area.position + area.size;
        anchorMinTemp.x /= Screen.width;
        anchorMinTemp.y /= Screen.height;
        anchorMaxTemp.x /= Screen.width;
        anchorMaxTemp.y /= Screen.height;

        // Задаём значения минимума-максимума для панели
        panel.anchorMin = anchorMinTemp;
        panel.anchorMax = anchorMaxTemp;
        
        lastSafeArea = area;
    }

    void Awake()
    {
        Rect safeArea = GetSafeArea();
        if (safeArea != lastSafeArea) ApplySafeArea(safeArea);
    }
}
