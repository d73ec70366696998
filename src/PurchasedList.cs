/*
 * Keeps purchase tokens in SmartPlayerPrefs: the count under "dodge_recs" and each token under
 * "dodge_cer_" plus its index. The constructor reads them back and skips empty entries. Add
 * appends a new token and rewrites every entry, and IsValidToken accepts only a non-empty token
 * that is not yet recorded.
 */
using System.Collections.Generic;


public class PurchasedList
{
    private const string    keyCount = "dodge_recs";
    private const string    keyToken = "dodge_cer_";
    private List<string>    m_tokenList = new List<string>();
    
    public PurchasedList()
    {
        var count = SmartPlayerPrefs.GetInt(keyCount, 0);
        for (var i = 0; i < count; ++i)
        {
            var key = string.Format("{0}{1}", keyToken, i);
            var token = SmartPlayerPrefs.GetString(key, string.Empty);
            // Empty entries are dropped, and the next Add rewrites the list without gaps. Example:
            // count 3 with entry 1 empty loads two tokens; adding one writes count 3 with indexes
            // 0 to 2.
            if (!string.IsNullOrEmpty(token))
                m_tokenList.Add(token);
        }
    }
    
    public void Add(string _token)
    {
        // A duplicate returns without writing anything.
        if (m_tokenList.Contains(_token))
            return;
        
        m_tokenList.Add(_token);

        var count = m_tokenList.Count;
        SmartPlayerPrefs.SetInt(keyCount, count);
        
        for (var i = 0; i < count; ++i)
        {
            var key = string.Format("{0}{1}", keyToken, i);
            SmartPlayerPrefs.SetString(key, m_tokenList[i]);
        }
    }
    
    /// <summary>
    /// Returns false for a null, empty or already recorded token, and true otherwise.
    /// </summary>
    public bool IsValidToken(string _token)
    {
        if (string.IsNullOrEmpty(_token))
            return false;
        
        if (m_tokenList.Contains(_token))
            return false;
        
        return true;
    }
}
