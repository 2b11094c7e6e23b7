/*
 * Rebuilds a strip of question images from URLs, loading each through the sprite cache, and opens
 * an enlarged view of an image when it is tapped.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExamQuestionGalleryView : MonoBehaviour
{
    public GameObject extendPage;
    public Image extendImg;
    public Transform galleryParent;

    public GridLayoutGroup gridLayout;

    public GameObject GalleryObj;

    public ContentSizeFitter fitter;
    public ScrollRect scrollRect;

    public void initGalleryView(List<string> datas)
    {
        if (datas.Count>0)
        {
            GalleryObj.SetActive(true);
        }
        else
        {
            GalleryObj.SetActive(false);
        }
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < galleryParent.childCount; i++)
        {
            Destroy(galleryParent.GetChild(i).gameObject);
        }
        gridLayout.constraintCount = datas.Count;

        // With fewer than 4 images, the content is stretched to the parent's width and scrolling
        // is off. With 4 or more, the fitter sizes the content and it scrolls.
        if (datas.Count<4)
        {
            fitter.enabled = false;
            var rt = galleryParent.GetComponent<RectTransform>();
            rt.offsetMax = new Vector2(0, rt.offsetMax.y);
            rt.offsetMin = new Vector2(0, rt.offsetMin.y);
            scrollRect.enabled = false;
        }
        else
        {
            fitter.enabled = true;
            scrollRect.enabled = true;
        }

        foreach (var s in datas)
        {
            GameObject tempgo = new GameObject();
            Image tempimg = tempgo.AddComponent<Image>();
            tempimg.DOFade(0, 0);
            SpriteCacheUtils
                .getSpriteCache()
                .load(s, tempimg, ss =>
                {
                    tempimg.DOFade(1, 0.5f);
                    // The button is added only after the sprite loads, so an image that is still
                    // loading cannot be tapped.
                    tempgo.AddComponent<Button>().onClick.AddListener(() => { extend(tempimg.sprite); });
                });

            tempgo.transform.SetParent(galleryParent);
            // SetParent keeps the world transform by default, which can change the local scale, so
            // the scale is reset to 1.
            tempgo.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void extend(Sprite s)
    {
        extendImg.sprite = s;
        extendPage.SetActive(true);
        // Scales from 0 to 1 over 0.4 s with OutBack, overshooting slightly before settling.
        extendImg.transform.DOScale(0, 0);
        extendImg.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
    }
}
