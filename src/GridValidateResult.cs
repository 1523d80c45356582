/*
 * Records per-segment validation findings for a custom grid and derives from them whether the grid
 * can be edited. WriteRecord appends SegmentValidInfo entries to each segment's SegmentValidResult
 * and skips duplicates. IsEditable then asks every result whether it holds a blocking error.
 * Extension errors are recorded but do not block editing.
 */
using System.Collections.Generic;
using Autodesk.Aec.DatabaseServices;
using System;
namespace Autodesk.Aec.ColumnGridEx
{
    public class GridValidateResult
    {
        /// <summary>
        /// One finding for a segment: its validity type plus three extension values, each of which
        /// matters only when its override flag is set.
        /// </summary>
        internal class SegmentValidInfo
        {
            public SegmentValidInfo(ValidType validType, bool gridLineExtensionOverrideP, bool gridLineExtensionOverrideN, bool gridEndExtensionOverride,
                double gridLineExtensionP, double gridLineExtensionN, double gridEndExtension)
            {
                SegmentValidType = validType;
                GridLineExtensionP = gridLineExtensionP;
                GridLineExtensionN = gridLineExtensionN;
                GridEndExtension = gridEndExtension;
                GridLineExtensionOverrideP = gridLineExtensionOverrideP;
                GridLineExtensionOverrideN = gridLineExtensionOverrideN;
                GridEndExtensionOverride = gridEndExtensionOverride;
            }
            /// <summary>
            /// Leaves all overrides off, so the extension values stay 0 and equality ignores them.
            /// </summary>
            public SegmentValidInfo(ValidType validType)
            {
                SegmentValidType = validType;
                GridLineExtensionOverrideP = false;
                GridLineExtensionOverrideN = false;
                GridEndExtensionOverride = false;
            }

            public ValidType SegmentValidType { get; set; }
            public double GridLineExtensionP { get; set; }
            public double GridLineExtensionN { get; set; }
            public double GridEndExtension { get; set; }
            public bool GridLineExtensionOverrideP { get; set; }
            public bool GridLineExtensionOverrideN { get; set; }
            public bool GridEndExtensionOverride { get; set; }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            /// <summary>
            /// Any object that is not a SegmentValidInfo, including null, falls back to the base
            /// reference comparison; otherwise == decides.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (null == (obj as SegmentValidInfo))
                {
                    return base.Equals(obj);
                }
                return (this == obj as SegmentValidInfo);
            }
            /// <summary>
            /// The type and all three override flags must match, and each extension value is then
            /// compared only when its override is on. Values use exact double equality, so 1.0 and
            /// 1.0000001 differ. Two infos of the same type with no overrides are equal whatever
            /// their extension values.
            /// </summary>
            public static bool operator ==(SegmentValidInfo info1, SegmentValidInfo info2)
            {
                // The casts to object avoid recursing into this operator. The same reference, or
                // both null, counts as equal; exactly one null does not.
                if ((object)info1 == (object)info2) return true;
                if (null == (object)info1 || null == (object)info2) return false;
                bool retComparer = info1.SegmentValidType == info2.SegmentValidType
                    && info1.GridLineExtensionOverrideP == info2.GridLineExtensionOverrideP
                    && info1.GridLineExtensionOverrideN == info2.GridLineExtensionOverrideN
                    && info1.GridEndExtensionOverride == info2.GridEndExtensionOverride;
                if (!retComparer)
                {
                    return false;
                }
                // The flags are already known to be equal here, so checking info1's flag covers
                // both sides.
                if (info1.GridLineExtensionOverrideP)
                {
                    retComparer &= info1.GridLineExtensionP == info2.GridLineExtensionP;
                }
                if (info1.GridLineExtensionOverrideN)
                {
                    retComparer &= info1.GridLineExtensionN == info2.GridLineExtensionN;
                }
                if (info1.GridEndExtensionOverride)
                {
                    retComparer &= info1.GridEndExtension == info2.GridEndExtension;
                }
                return retComparer;
            }
            public static bool operator !=(SegmentValidInfo info1, SegmentValidInfo info2)
            {
                return !(info1 == info2);
            }
        }
        /// <summary>
        /// Only LineTypeError, NotVerticalOrPlaneError, NotToCenterError and StartEndAngleError
        /// make a segment invalid; see SegmentValidResult.Valid.
        /// </summary>
        public enum ValidType
        {
            OK,
            LineTypeError,
            NotVerticalOrPlaneError,
            NotToCenterError,
            GridLineExtensionError,
            GridLineEndExtensionError,
            StartEndAngleError,
        }
        internal class SegmentValidResult
        {
            public List<SegmentValidInfo> ValidResults = new List<SegmentValidInfo>();

            public bool Valid
            {
                get
                {
                    // True for an empty list; false as soon as any finding is something other than
                    // OK or one of the two extension errors.
                    foreach (SegmentValidInfo info in ValidResults)
                    {
                        if ((info.SegmentValidType != ValidType.OK)
                            && (info.SegmentValidType != ValidType.GridLineExtensionError)
                            && (info.SegmentValidType != ValidType.GridLineEndExtensionError)
                            )
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            public bool Contains(ValidType type)
            {
                foreach (SegmentValidInfo item in ValidResults)
                {
                    if (item.SegmentValidType == type)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Creates a new list holding the same SegmentValidInfo objects, so editing an item's
            /// properties through the copy also changes the original.
            /// </summary>
            public SegmentValidResult GetCopy()
            {
                SegmentValidResult newResult = new SegmentValidResult();
                foreach (SegmentValidInfo item in ValidResults)
                {
                    newResult.ValidResults.Add(item);
                }
                return newResult;
            }
        }
        /// <summary>
        /// Keyed by segment; a segment appears here only after its first WriteRecord.
        /// </summary>
        internal Dictionary<GridCustomSegment, SegmentValidResult> GridValidResults =
                                                                            new Dictionary<GridCustomSegment, SegmentValidResult>();

        public bool IsEditable
        {
            get
            {
                // True when there are no records, or when every segment's result is Valid.
                foreach (SegmentValidResult result in GridValidResults.Values)
                {
                    if (!result.Valid)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Creates the segment's entry on first use; after that, appends validItem unless an info
        /// that is equal under == is already stored.
        /// </summary>
        internal void WriteRecord(GridCustomSegment segment, SegmentValidInfo validItem)
        {
            SegmentValidResult result = null;
            if (!GridValidResults.TryGetValue(segment, out result))
            {
                SegmentValidResult newResult = new SegmentValidResult();
                newResult.ValidResults.Add(validItem);
                GridValidResults.Add(segment, newResult);
            }
            else
            {
                foreach (SegmentValidInfo item in result.ValidResults)
                {
                    if (item == validItem)
                    {
                        return;
                    }
                }
                result.ValidResults.Add(validItem);
            }
        }
        /// <summary>
        /// Removes duplicates by type alone: if any stored info already has this type, even one
        /// with extension overrides, nothing is added. New entries have all overrides off.
        /// </summary>
        internal void WriteRecord(GridCustomSegment segment, ValidType validResult)
        {
            SegmentValidResult result = null;
            if (!GridValidResults.TryGetValue(segment, out result))
            {
                SegmentValidResult newResult = new SegmentValidResult();
                newResult.ValidResults.Add(new SegmentValidInfo(validResult));
                GridValidResults.Add(segment, newResult);
            }
            else
            {
                foreach (SegmentValidInfo item in GridValidResults[segment].ValidResults)
                {
                    if (item.SegmentValidType == validResult)
                    {
                        return;
                    }
                }
                GridValidResults[segment].ValidResults.Add(new SegmentValidInfo(validResult));
            }
        }
        /// <summary>
        /// True once any record has been written for the segment, even an OK one.
        /// </summary>
        internal bool HasKey(GridCustomSegment segment)
        {
            SegmentValidResult result = null;
            return GridValidResults.TryGetValue(segment, out result);
        }
    }
}
