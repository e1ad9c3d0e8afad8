/*
 * Keeps a list of typed resource amounts and does bag arithmetic on it, for stocks and costs
 * alike. AddResource is the core step: adding, merging and subtracting all go through it, and it
 * folds entries of one type into a single entry. The queries compare amounts type by type.
 * GetMissingResources and MergeWithMaximum build new collections. The sign filters walk every type
 * Resource.GetAllTypes yields, not only the stored ones. Amounts are never clamped, so subtraction
 * can leave values below zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
namespace alsanor.spiritbubbles
{
    [System.Serializable]
    public class ResourceCollection
    {
        /// <summary>
        /// Public so Unity serializes it with the owning object; GetResources hands out this same
        /// list, so changes made through it change the collection.
        /// </summary>
        public List<Resource> _list = new List<Resource>();

        public ResourceCollection()
        {
        }

        public ResourceCollection(List<Resource> resources)
        {
            // The elements go into a new list, so later adds or removals on either list leave the
            // other unchanged.
            _list = new List<Resource>(resources);
        }

        public ResourceCollection(ResourceCollection other)
        {
            _list = new List<Resource>(other.GetResources());
        }

        public List<Resource> GetResources()
        {
            return _list;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public Resource this[int key]
        {
            get { return _list[key]; }
        }

        /// <summary>
        /// Lets foreach run over the collection directly, as GetMissingResources does with its
        /// argument.
        /// </summary>
        public IEnumerator<Resource> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public int GetAmountOfType(Resource.Type type)
        {
            // List.Find yields the first entry whose type matches.
            var resource = _list.Find(r => r.type == type);
            return resource.amount;
        }

        public bool HasResourceOfType(Resource.Type type)
        {
            for (var i = 0; i < _list.Count; i++)
                if (_list[i].type == type)
                    return true;
            return false;
        }

        public void AddResource(Resource resource)
        {
            // Reads the current amount, drops every entry of that type and appends one combined
            // entry, so each type is listed once and moves to the end; e.g. Wood 3 plus Wood 2
            // leaves a single Wood 5.
            var amount = GetAmountOfType(resource.type);
            _list.RemoveAll(r => r.type == resource.type);
            _list.Add(new Resource(resource.type, resource.amount + amount));
        }

        public void AddResourceCollection(ResourceCollection other)
        {
            foreach (var res in other.GetResources())
            {
                AddResource(res);
            }
        }

        public void SubtractCollection(ResourceCollection other)
        {
            foreach (var res in other.GetResources())
            {
                // Negating each amount turns subtraction into addition, with no floor at zero;
                // e.g. Wood 5 minus Wood 7 leaves Wood -2.
                AddResource(new Resource(res.type, -1 * res.amount));
            }
        }

        public bool ContainsResource(Resource resource)
        {
            var amount = GetAmountOfType(resource.type);
            // Equal amounts count as enough.
            return amount >= resource.amount;
        }

        public bool ContainsResourceCollection(ResourceCollection other)
        {
            // An empty other collection has nothing to fail on, so the result is true.
            foreach (var res in other.GetResources())
            {
                if (!ContainsResource(res))
                    return false;
            }

            return true;
        }

        public ResourceCollection GetMissingResources(ResourceCollection other)
        {
            var result = new ResourceCollection();
            foreach (var res in other)
            {
                var resAmount = GetAmountOfType(res.type);
                if (resAmount < res.amount)
                {
                    // Only the shortfall is recorded, e.g. holding 3 against a need of 5 adds 2;
                    // types already covered are left out of the result.
                    var resCost = res.amount - resAmount;
                    result.AddResource(new Resource(res.type, resCost));
                }
            }

            return result;
        }

        public static ResourceCollection MergeWithMaximum(ResourceCollection rc1, ResourceCollection rc2)
        {
            var result = new ResourceCollection();
            // The set keeps each type once, even when both collections hold it.
            var allResourcesFromCollections = new HashSet<Resource.Type>();

            rc1._list.ForEach(res => allResourcesFromCollections.Add(res.type));
            rc2._list.ForEach(res => allResourcesFromCollections.Add(res.type));

            foreach (var res in allResourcesFromCollections)
            {
                var rc1Amount = rc1.GetAmountOfType(res);
                var rc2Amount = rc2.GetAmountOfType(res);
                // Example: Wood 3 and Stone 4 against Wood 5 and Stone 1 gives Wood 5 and Stone 4.
                var maxAmount = Math.Max(rc1Amount, rc2Amount);

                result.AddResource(new Resource(res, maxAmount));
            }

            return result;
        }

        public bool IsEmpty()
        {
            // Zero amounts count as absent, so a list holding only zeros is also empty.
            return _list.FindAll(res => res.amount != 0).Count == 0;
        }

        public bool Equals(ResourceCollection other)
        {
            // Containment both ways means the amounts match, as GetAmountOfType reports them, for
            // every type listed on either side. This overloads Equals and does not override
            // object.Equals, so == and hash-based collections do not use it.
            return ContainsResourceCollection(other) && other.ContainsResourceCollection(this);
        }

        public override string ToString()
        {
            var strRepresentation = new StringBuilder();
            foreach (var res in _list)
            {
                // Each entry is followed by a space, so the text ends with one trailing space.
                strRepresentation.Append(res.ToString());
                strRepresentation.Append(" ");
            }

            return strRepresentation.ToString();
        }

        public ResourceCollection GetNegativeResources()
        {
            var result = new ResourceCollection();
            foreach (var type in Resource.GetAllTypes())
            {
                // The result gets one entry for each type Resource.GetAllTypes yields, holding the
                // amount if it is negative and 0 otherwise; e.g. Wood -2 stays -2 and Stone 4
                // becomes 0.
                var amount = Mathf.Min(0, GetAmountOfType(type));
                result.AddResource(new Resource(type, amount));
            }

            return result;
        }

        public ResourceCollection GetPositiveResources()
        {
            var result = new ResourceCollection();
            foreach (var type in Resource.GetAllTypes())
            {
                // The mirror of GetNegativeResources: positive amounts stay and negative ones
                // become 0.
                var amount = Mathf.Max(0, GetAmountOfType(type));
                result.AddResource(new Resource(type, amount));
            }

            return result;
        }
    }
}
