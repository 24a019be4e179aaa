/*
 * Tracks 1-based paging over a count of items: totalPage is recomputed by ceiling division
 * whenever the total or current page is set, and previous/next move the current page with
 * wraparound. Item index bounds for the current page follow from currentPage and itemPerPage. Page
 * numbers given to the constructor or SetNewValue are recorded in a list that IsHaved checks, so
 * it reports pages set through those calls, not pages reached by GetPageBefore or GetPageNext.
 */
using System.Collections.Generic;
using SanGuo.Common;

public class PageUtils
{
    public readonly int itemPerPage = GameCommonData.ITEMCOUNT_PERPAGE;
    private int totalItem;
    private int totalPage = 1;
    private int currentPage = 1;
    /// <summary>
    /// Page numbers recorded by the constructor and SetNewValue; entries are never removed.
    /// </summary>
    private List<int> currentPageList = new List<int>();

    public PageUtils()
    {
    }

    public PageUtils(int totalItem)
    {
        this.totalItem = totalItem;
        this.currentPage = 1;
        this.itemPerPage = GameCommonData.ITEMCOUNT_PERPAGE;
        InitParameters();
    }

    public void SetNewValue(int totalItem, int currentPage)
    {
        this.totalItem = totalItem;
        this.currentPage = currentPage;
        InitParameters();
    }

    private void InitParameters()
    {
        // Ceiling division: 25 items at 10 per page gives 2, then the remainder bumps it to 3; 0
        // items gives 0 pages.
        totalPage = totalItem / itemPerPage;
        if (totalItem % itemPerPage > 0)
        {
            ++totalPage;
        }

        if (!currentPageList.Contains(currentPage))
        {
            currentPageList.Add(currentPage);
        }
    }

    public bool IsHaved(int page)
    {
        bool isExistPage = false;
        if (currentPageList.Contains(page))
        {
            isExistPage = true;
        }

        return isExistPage;
    }

    public int GetPageBefore()
    {
        --currentPage;
        if (currentPage < 1)
        {
            // Stepping back from page 1 wraps to the last page.
            currentPage = totalPage;
        }

        return currentPage;
    }

    public int GetPageNext()
    {
        ++currentPage;
        if (currentPage > totalPage)
        {
            currentPage = 1;
        }

        return currentPage;
    }
    /// <summary>
    /// 每页的最初项index
    /// </summary>
    public int GetItemStart()
    {
        return (this.currentPage - 1) * this.itemPerPage;
    }
    /// <summary>
    /// 每一页最后项的index
    /// </summary>
    public int GetItemEnd()
    {
        // On the last page this can pass the real last index: 25 items on page 3 gives 29, while
        // GetItemOnLastPage gives the true count of 5.
        return this.currentPage * itemPerPage - 1;
    }

    /// <summary>
    /// 当前是第一页
    /// </summary>
    public bool IsFirstPage()
    {
        if (this.currentPage == 1)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 判断当前页是尾页
    /// </summary>
    public bool IsLastPage()
    {
        if (this.currentPage == this.totalPage)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// 尾页的item数量
    /// </summary>
    public int GetItemOnLastPage()
    {
        // Yields a full page when the total divides evenly into pages, and 0 when there are no items.
        int remainder = this.totalItem % this.itemPerPage;
        if (remainder == 0 && this.totalItem > 0)
        {
            return this.itemPerPage;
        }
        return remainder;
    }
    public int GetTotalItem()
    {
        return totalItem;
    }

    /// <summary>
    /// 总页数
    /// </summary>
    public int GetTotalPage()
    {
        return this.totalPage;
    }
    /// <summary>
    /// 当前页
    /// </summary>
    public int GetPageCurrent()
    {
        return this.currentPage;
    }
}
