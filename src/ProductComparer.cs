/// <summary>
/// Orders gem price entries ascending by _priceJ and treats equal values as a tie.
/// </summary>
public class ProductComparer : System.Collections.Generic.IComparer<XML_GemPrice>
{
    public int Compare(XML_GemPrice a, XML_GemPrice b)
    {
        if (a._priceJ > b._priceJ) return 1;
        if (a._priceJ < b._priceJ) return -1;
        return 0;
    }
}
