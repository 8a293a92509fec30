// Stand-in for the builder component of an outside page-turning book asset: only the member the
// scripts call. NextPage turns to the next page and stops at the last one; no mesh is bent here.
using UnityEngine;

public class MegaBookBuilder : MonoBehaviour
{
	public int pageCount = 20;
	public int currentPage;

	public void NextPage()
	{
		if (currentPage < pageCount)
		{
			currentPage++;
		}
	}
}
