/// <summary>
/// One line of data/itemdata; the fields are read in this order by HelpUtil.ReadObjectLine.
/// </summary>
public class ItemData
{
    public int m_index;
    public string m_name;
    public int m_score;
    public float m_randomRange;

    public override string ToString()
    {
        return string.Format("item {0} {1} score={2} range={3}", m_index, m_name, m_score, m_randomRange);
    }
}
