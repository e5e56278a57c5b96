/*
 * Runs a swipeable comic that ends by loading the Start scene. Init lays the pages side by side at
 * fixed spacing, including FinalPage, which is borrowed from another parent. FixedUpdate slides
 * all pages together until the current one sits at x 0, and dragging moves them directly and may
 * change the current page. Refresh scales each page by its distance from the centre, so pages fold
 * to zero width as they move away. When the last page arrives, FinalPage goes back to its parent
 * and slot, the saved music volume returns and the scene load starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class Comics : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public LoadingWindow loadingWindow;
    public RectTransform[] Pages;
    public RectTransform FinalPage;
    public float SpaceBetween_pagesList;
    private List<RectTransform> _pagesList;
    private Action OnEnd;
    private float _pageWidth;
    private int _currentPage;
    private const float _MOVESPEED = 650;

    private bool _isDrag;
    private float _slideDelta;
    private int _startSlidePage;


    private Transform _finalPageParent;
    public Animation[] anims;
    private bool first = true;
    private int _finalPagePosition;
    private float musicTemp;

    /// <summary>
    /// Music is forced to full for the comic, and the previous volume is kept in musicTemp for
    /// ComicsEnd. Time scale is reset to 1 because FixedUpdate, which drives the slide, does not
    /// run at zero.
    /// </summary>
    private void Awake()
    {
        musicTemp = PlayerData.musicVolume;
        PlayerData.musicVolume = 1;
        Time.timeScale = 1;

        loadingWindow.Init();
        Init(() =>
        {

        });
    }

    public void Init(Action onEnd)
    {
        OnEnd = onEnd;

        _pagesList = new List<RectTransform>();
        foreach (RectTransform r in Pages)
        {
            _pagesList.Add(r);
        }

        // The final page's parent and sibling index are saved before it is moved, so ComicsEnd can
        // put it back in the same place.
        _finalPageParent = FinalPage.parent;
        _finalPagePosition = FinalPage.transform.GetSiblingIndex();

        _pagesList.Add(FinalPage);

        FinalPage.SetParent(_pagesList[0].parent);
        // _pageWidth is half the first page's rect width. It is both the spacing unit and the
        // distance at which a page's scale reaches zero.
        _pageWidth = _pagesList[0].rect.width / 2f;

        for (int i = 0; i < _pagesList.Count; i++)
        {
            // Page i sits at (_pageWidth + SpaceBetween_pagesList) × i. For example, a 400-wide
            // page with spacing 50 puts the pages at 0, 250 and 500.
            _pagesList[i].localPosition = new Vector2((_pageWidth + SpaceBetween_pagesList) * i, 0);
        }

        Refresh();
        _currentPage = 0;
        gameObject.SetActive(true);
        PlayAnimate();

        Analitics.TutorialStep(4);
    }

    private void PlayAnimate()
    {
        anims[_currentPage].Play();
    }

    private void StopAnimate()
    {
    }

    public void Next()
    {
        StopAnimate();
        if (first)
        {
            Analitics.TutorialStep(5);
            first = false;
        }
        if (_currentPage < _pagesList.Count - 1)
        {
            _currentPage++;
        }

        // Any pending delayed call is killed first, so only the latest page change plays an
        // animation, one second later.
        if(anim != null)
        {
            anim.Kill();
        }
        anim = DOVirtual.DelayedCall(1, () =>
        {
            PlayAnimate();
        });
    }

    Tween anim;

    public void Prev()
    {
        StopAnimate();
        if (_currentPage > 0)
        {
            _currentPage--;
        }

        if (anim != null)
        {
            anim.Kill();
        }
        anim = DOVirtual.DelayedCall(1, () =>
        {
            PlayAnimate();
        });
    }

    private void Refresh()
    {
        for (int i = 0; i < _pagesList.Count; i++)
        {
            // Scale x is 1 at the centre and falls linearly to 0 at ±_pageWidth. With _pageWidth
            // 200, a page at x 50 gets 0.75 and one at 300 is clamped to 0.
            var m_scale = new Vector3((_pageWidth - Mathf.Abs(_pagesList[i].localPosition.x)) / _pageWidth, 1, 1);
            if (m_scale.x < 0)
            {
                m_scale.x = 0;
            }
            _pagesList[i].transform.localScale = m_scale;
        }
    }

    /// <summary>
    /// speed is the wanted x offset for this step, and its size is capped at _MOVESPEED ×
    /// fixedDeltaTime, which is 13 units at the default 0.02 step. Smaller offsets are applied
    /// whole, so a page lands exactly on 0.
    /// </summary>
    private void Move(float speed)
    {
        // On the first page, moving right is refused once that page is at or past 0, so the strip
        // cannot be pulled beyond its start.
        if(_currentPage == 0 && speed > 0)
        {
            if(_pagesList[_currentPage].localPosition.x >= 0)
            {
                return;
            }
        }

        Vector3 m_speed = Vector3.zero;

        if (Mathf.Abs(speed) < _MOVESPEED * Time.fixedDeltaTime)
            m_speed = new Vector2(speed, 0);
        else
            m_speed = new Vector2(speed, 0).normalized * _MOVESPEED * Time.fixedDeltaTime;

        foreach (RectTransform r in _pagesList)
            r.localPosition += m_speed;

        Refresh();
        // The comic ends once the last page reaches or passes x 0. This check runs on every Move,
        // so FixedUpdate reaches ComicsEnd as the strip settles.
        if(_currentPage == _pagesList.Count - 1)
        {
            if (_pagesList[_currentPage].localPosition.x <= 0)
            {
                ComicsEnd();
            }
        }
    }

    /// <summary>
    /// While no drag is in progress, each step moves the strip by minus the current page's x, which
    /// centres that page. On the last page this also runs during a drag, so the slide to the end
    /// cannot be held back.
    /// </summary>
    void FixedUpdate()
    {
        if (!_isDrag || _currentPage == _pagesList.Count - 1)
        {
            Move(-_pagesList[_currentPage].localPosition.x);

        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        StopAnimate();
        _isDrag = true;
        _startSlidePage = _currentPage;
        _slideDelta = eventData.position.x;
    }

    /// <summary>
    /// The swipe distance is checked only if the drag did not already change the page. Start x
    /// minus end x above 100 pixels goes forward and below -100 goes back; for example, 600 to 450
    /// gives 150 and calls Next.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        _isDrag = false;

        if (_startSlidePage == _currentPage)
        {
            _slideDelta -= eventData.position.x;
            if (_slideDelta < -100)
            {
                Prev();
            }
            else if (_slideDelta > 100)
            {
                Next();
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_currentPage == _pagesList.Count - 1)
        {
            return;
        }
        // The drag delta is tripled, and Move's per-step cap still applies.
        Move(eventData.delta.x * 3);

        // Once the current page is more than half of _pageWidth off centre, which is a quarter of
        // the rect width, the page nearest the centre becomes current.
        if (Mathf.Abs(_pagesList[_currentPage].localPosition.x) > _pageWidth / 2f)
        {
            _currentPage = SearchNearest();

            if (anim != null)
            {
                anim.Kill();
            }
            anim = DOVirtual.DelayedCall(1, () =>
            {
                PlayAnimate();
            });
        }
    }

    /// <summary>
    /// Returns the page whose |x| is smallest and below _pageWidth. If no page is that close, it
    /// returns 0.
    /// </summary>
    private int SearchNearest()
    {
        int m_nearestID = 0;
        float m_dist = _pageWidth;

        for (int i = 0; i < _pagesList.Count; i++)
        {
            float m_curDist = Mathf.Abs(_pagesList[i].localPosition.x);

            if (m_curDist < m_dist)
            {
                m_dist = m_curDist;
                m_nearestID = i;
            }
        }

        return m_nearestID;
    }

    void ComicsEnd()
    {
        FinalPage.parent = _finalPageParent;
        FinalPage.transform.SetSiblingIndex(_finalPagePosition);
        
        loadingWindow.OpenWindow(0);
        var op = SceneManager.LoadSceneAsync("Start");
        loadingWindow.StartLoadingLevel(op);


        gameObject.SetActive(false);
        PlayerData.musicVolume = musicTemp;

        PlayerData.IntroCome = true;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(Camera.main.ViewportToWorldPoint(Vector3.zero), 1);
    }
}
