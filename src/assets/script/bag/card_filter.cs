/*
 * Selects cards from a source list using filters chosen by a bit mask. CardFilterMgr holds one
 * filter object per FilterType, registered when the static instance is built. doFilter splits its
 * mask into single-bit FilterType values and looks up the registered filters for them. It then
 * copies each source card that at least one of those filters accepts, where true means keep.
 */
using System.Collections.Generic;

namespace assets.script.bag
{
	/// <summary>
	/// 过滤卡牌管理器
	/// </summary>
	public class CardFilterMgr
	{
		/// <summary>
		/// Built during static initialization; the allFilterList field initializer runs before the
		/// constructor body, so init can register into it.
		/// </summary>
		public static CardFilterMgr sCardFilterMgr = new CardFilterMgr();
		public static CardFilterMgr getInstance()
		{
			return sCardFilterMgr;
		}
		public CardFilterMgr(){
			init();
		}
		
		public void init(){
			registerCardFilter(FilterType.FilterType_AppointId, new AppointIdFilter());
			registerCardFilter(FilterType.FilterType_AppointExcelId, new AppointExcelIDFilter());
			registerCardFilter(FilterType.FilterType_DisLineUp,new DisLineUpFilter());
			registerCardFilter(FilterType.FilterType_LineUp,new LineUpFilter());
		}
		
		public void registerCardFilter(FilterType filterType, NewBagCardFilter cardFilter){
			// Dictionary.Add throws on a key that is already present, so each FilterType can be
			// registered only once, and calling init a second time throws.
			allFilterList.Add(filterType, cardFilter);
		}
		
		/// <summary>
		/// 分离过滤条件
		/// </summary>
		/// <returns>The filter index.</returns>
		/// <param name="filter">过滤条件.</param>
		private List<FilterType> getFilterIndex(int filter){
			// Reads the mask one bit at a time, lowest first, turning each set bit into its power
			// of two: 5 (binary 101) gives 1 and 4, while 0 or a negative mask gives an empty
			// list.
			List<FilterType> allFilter = new List<FilterType>();
			int tmp = filter;
			int low = 1;
			while(tmp > 0){
				
				if(tmp % 2 == 1){
					allFilter.Add((FilterType)(low));
				}
				tmp = tmp / 2;
				low *= 2;
			}
			return allFilter;
		}
		
		private List<NewBagCardFilter> getCardFilter(List<FilterType> filerType){
			List<NewBagCardFilter> cardFilter = new List<NewBagCardFilter>();
			foreach(FilterType value in filerType){
				if(allFilterList.ContainsKey(value)){
					cardFilter.Add(allFilterList[value]);
				}
			}
			return cardFilter;
		}
		
		private List<NewBagCardFilter> getCardFilter(int filter){
			List<FilterType> filterIndex = getFilterIndex(filter);
			return getCardFilter(filterIndex);
		}
		
		/// <summary>
		/// 不同过滤条件的并集 相同过滤条件的交集
		/// </summary>
		public void doFilter(int filter, long filterValue, List<NewCardInstanceInfo> srcCard, ref List<NewCardInstanceInfo> cardList){
			// Cards are appended to cardList without clearing it. The break adds a card only once
			// even when several filters accept it, and a mask that selects no registered filter
			// adds nothing.
			List<NewBagCardFilter> cardFilter = getCardFilter(filter);
			
			foreach(NewCardInstanceInfo value in srcCard){
				foreach(NewBagCardFilter cur in cardFilter){
					if(cur.doFilter(filterValue, value)){
						cardList.Add(value);
						break;
					}
				}
			}
		}
		
		private IDictionary<FilterType, NewBagCardFilter> allFilterList = new Dictionary<FilterType, NewBagCardFilter>();
	}
	
	/// <summary>
	/// 新背包卡牌过滤器是否过滤掉{@link BagCard}.
	/// </summary>
	public class NewBagCardFilter
	{
		/// <returns>the value to filter.</returns>
		/// <param name="cardInfo">需要过滤的卡.</param>
		public virtual bool doFilter(long filterValue, NewCardInstanceInfo cardInfo)
		{
			return true;
		}
	}
	
	/// <summary>
	/// 过滤指定标识符的卡
	/// </summary>
	public class AppointIdFilter: NewBagCardFilter
	{
		public override bool doFilter(long filterValue, NewCardInstanceInfo cardInfo){
			// Rejects only the card whose rid equals filterValue; every other card passes.
			if(filterValue == cardInfo.rid){
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// 过滤指定excel标示符的卡
	/// </summary>
	public class AppointExcelIDFilter: NewBagCardFilter
	{
		public override bool doFilter(long filterValue, NewCardInstanceInfo cardInfo){
			if(filterValue == cardInfo.templateID){
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// 过滤没上阵队伍的卡牌
	/// </summary>
	public class DisLineUpFilter: NewBagCardFilter
	{
		public override bool doFilter(long filterValue, NewCardInstanceInfo cardInfo)
		{
			// Status 1 or 2 rejects the card; any other value keeps it.
			if(cardInfo.usdStatus == 1 ||
			   cardInfo.usdStatus == 2)
			{
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// 过滤上阵队伍的卡牌
	/// </summary>
	public class LineUpFilter: DisLineUpFilter
	{
		public override bool doFilter(long filterValue, NewCardInstanceInfo cardInfo)
		{
			// Inverts the parent, so only cards with status 1 or 2 pass; filterValue is ignored
			// here, as in the parent.
			return !base.doFilter(filterValue, cardInfo);
		}
	}
	
}
