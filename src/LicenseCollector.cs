/*
 * Holds CactusLicense objects keyed by component type, with add, lookup and removal; only code in
 * the same assembly can create or use it. Adding a license for a type already present replaces the
 * stored one, and removing a type that is absent does nothing.
 */
using System;
using System.Collections.Generic;

public sealed class LicenseCollector
{
    private Dictionary<Type, CactusLicense> _collectedLics = new Dictionary<Type, CactusLicense>();

    internal LicenseCollector() { }

    internal void AddLicense(Type objectType, CactusLicense license)
    {
        if (objectType == null)
        {
            throw new ArgumentNullException("objectType");
        }
        if (license == null)
        {
            throw new ArgumentNullException("license");
        }
        _collectedLics[objectType] = license;
    }

    internal CactusLicense GetLicense(Type objectType)
    {
        if (objectType == null)
        {
            throw new ArgumentNullException("objectType");
        }
        // An empty collection yields null, but once any license is stored, a type that was never
        // added makes the indexer throw KeyNotFoundException instead.
        if (_collectedLics.Count == 0)
        {
            return null;
        }
        return _collectedLics[objectType];
    }

    internal void RemoveLicense(Type objectType)
    {
        if (objectType == null)
        {
            throw new ArgumentNullException("objectType");
        }
        _collectedLics.Remove(objectType);
    }
}
