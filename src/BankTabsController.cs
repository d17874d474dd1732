/*
 * Keeps one bank tab shown at a time. Init picks the starting tab, and TabClicked swaps the shown
 * tab and logs the tap.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Statistic;

class BankTabsController : MonoBehaviour
{
	public List<BankTab> tabs = new List<BankTab>();
	
	int currentTabIndex;
	
	public void Init(int tabNum = 0)
	{
		if (tabs.Count > 0) {
			// An out-of-range tab number falls back to the first tab. Every tab is initialised,
			// but only the chosen one is shown.
			if (tabNum >= tabs.Count)
				tabNum = 0;
			
			currentTabIndex = tabNum;
			for(int i = 0; i < tabs.Count; i++) {
				tabs[i].Init();
				if (i == tabNum)
					tabs[i].Show();
				else
					tabs[i].Hide();
			}
		}
	}
	
	public void TabClicked(BankTab clickedTab)
	{
		int index = tabs.IndexOf(clickedTab);
		// Tapping the tab already shown does nothing and reports no event.
		if (currentTabIndex != index) {
			tabs[currentTabIndex].Hide();
			clickedTab.Show();
			
			currentTabIndex = index;
			SingletonMonoBehaviour<ReportSystem>.Instance.ReportEvent("BankButtonTapped",
			                                                          new Dictionary<string, object>{{"button","tab_"+clickedTab.name}});
		}
	}
}
