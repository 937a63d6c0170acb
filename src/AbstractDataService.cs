/*
 * Base data service whose lookups always report no key and return empty strings; subclasses
 * override them with real row and column data.
 */
using IXRORA.Services;
using UnityEngine;

public class AbstractDataService : MonoBehaviour, IDataService
{	
	virtual public bool ContainsKey(string rowKey)
    {
        return false;
    }

    virtual public bool ContainsKey(string rowKey, string columnKey)
    {
        return false;
    }

    virtual public string GetValue(string rowKey, string columnKey)
    {
        return string.Empty;
    }
}
