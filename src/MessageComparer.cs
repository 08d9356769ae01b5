/// <summary>
/// Orders messages so type 1000 comes first, then newest first. If both types are 100 or more, only
/// the timestamp counts; otherwise the higher type wins, then the newer timestamp. Example: type
/// 1000 versus type 5 returns -1.
/// </summary>
public class MessageComparer : System.Collections.Generic.IComparer<Protocol_Message>
{
	public int Compare(Protocol_Message a, Protocol_Message b)
	{
		if (a.type == 1000 || b.type == 1000)
		{
			if ((a.type != 1000) && (b.type == 1000))
				return 1;
			if ((a.type == 1000) && (b.type != 1000))
				return -1;

			return (a.ts < b.ts) ? 1 : ((a.ts > b.ts) ? -1 : 0);
		} else if ( a.type >= 100 && b.type >= 100 ) { // 시간으로만 정렬 / 100 이상
			return (a.ts < b.ts) ? 1 : ((a.ts > b.ts) ? -1 : 0);
		} else {
			// 기존 정렬
			if (a.type < b.type)
				return 1;
			if (a.type > b.type)
				return -1;

			return (a.ts < b.ts) ? 1 : ((a.ts > b.ts) ? -1 : 0);
		}

	}
}
