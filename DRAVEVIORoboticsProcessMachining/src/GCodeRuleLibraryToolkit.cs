/*
 * Matches lists of StructKeyword words (a letter Key plus a Decimal number) against G-code rules
 * and applies a matched rule to machine state. SearchRule and searchNextRule walk library._rules
 * in order and return the first index whose CheckValidation passes, where checkKey and checkAtts
 * look up the rule's letters, and for the main keyword its number, in the line. ApplyRule then
 * finds the same words, hands each to the GCStateData update calls, and, if any update succeeded,
 * removes every found word from the line and records its index range. ApplyRule does not consult
 * _acceptType, so acceptance is decided only by the search methods.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class GcodeRuleLibraryToolkit
    {
        #region UpdateGlobalData
        /// <summary>
        /// Returns true once any update call succeeds, and a later failure never resets it. Found
        /// words are collected whether or not their update succeeded, and they are removed only
        /// when the result is true.
        /// </summary>
        public static bool ApplyRule(ref CCArrayList<StructKeyword> keyworkList, GcodeRule rule, ref GCStateData gcMach, ref IndexRangeCollection indexRangeCollection,ref List<int> failedKeywordIndex)
        {
            bool flag = false;
            List<int> validKeywordsIndex = new List<int>();
            int keywordIndex = -1;
            // The main keyword is matched by letter and number unless _keynumber is -1, in which
            // case the first word with that letter is used. rule._keyWord must be non-empty here,
            // because indexing an empty string throws.
            if (rule._keynumber != -1)
            {
                keywordIndex = searchKeyword(keyworkList, rule._keyWord[0], rule._keynumber);
            }
            else
            {
                keywordIndex = searchKeyword(keyworkList, rule._keyWord[0]);
            }

            if (keywordIndex != -1)
            {
                bool result = gcMach.UpdateGBehavior(keyworkList[keywordIndex], rule._behavior);
                if (!result)
                    failedKeywordIndex.Add(keywordIndex);
                // Acts as a running OR: flag turns true on the first success and stays true.
                flag = result ? result : flag;
                // Added even when the update failed, so a failed word is still removed if another
                // update succeeds.
                validKeywordsIndex.Add(keywordIndex);

            }
            foreach (GcodeAtt att in rule._atts)
            {
                // Only the first word with the attribute's letter is used, so a second X on the
                // same line stays in the list. Attributes with an empty keyword are skipped.
                int attIndex = att._keyWord.Length > 0 ? searchKeyword(keyworkList, att._keyWord[0]) : -1;

                if (attIndex != -1)
                {
                    // A UDE behavior with an empty name falls through to UpdateGBehavior.
                    if (att._behavior == e_CNCBehavior.UDE && att._UDEbehavior != string.Empty)
                    {
                        bool udeAttp = gcMach.UpdataUDE(keyworkList[attIndex], att._UDEbehavior);
                        if (!udeAttp)
                            failedKeywordIndex.Add(attIndex);
                        flag = udeAttp ? udeAttp : flag;
                    }
                    else
                    {
                        bool resultAtt = gcMach.UpdateGBehavior(keyworkList[attIndex], att._behavior);
                        if (!resultAtt)
                            failedKeywordIndex.Add(attIndex);
                        flag = resultAtt ? resultAtt : flag;
                    }
                    validKeywordsIndex.Add(attIndex);
                }

            }
            

            // _UDEatts can be null, so it is checked before looping.
            if (rule._UDEatts != null && rule._UDEatts.Count > 0)
            {
                foreach (GcodeAtt att in rule._UDEatts)
                {
                    int udeIndex = att._keyWord.Length > 0 ? searchKeyword(keyworkList, att._keyWord[0]) : -1;
                    if (udeIndex != -1)
                    {
                        if (att._behavior == e_CNCBehavior.UDE && att._UDEbehavior != string.Empty)
                        {
                            bool udeAttp = gcMach.UpdataUDE(keyworkList[udeIndex], att._UDEbehavior);
                            if(!udeAttp)
                                failedKeywordIndex.Add(udeIndex);
                            flag = udeAttp ? udeAttp : flag;
                        }
                        // Called for every found UDE attribute after the UpdataUDE step, whatever
                        // that step returned, and its outcome does not affect flag.
                        gcMach.UpdateUDEAtt(keyworkList[udeIndex],att._UDEbehavior);
                        validKeywordsIndex.Add(udeIndex);
                    }
                }
            }

            if (flag && validKeywordsIndex.Count > 0)
            {
                // Sorting and then reversing removes words from the highest index down, so the
                // indices still to be removed stay valid. Example: indices 0, 3, 1 become 3, 1, 0;
                // removing 0 first would shift the word at 3 to position 2.
                validKeywordsIndex.Sort();
                validKeywordsIndex.Reverse();
                foreach (int index in validKeywordsIndex)
                {
                    // Each word's range is recorded before RemoveAt, in descending index order.
                    // Indices already in failedKeywordIndex refer to positions before this
                    // removal.
                    indexRangeCollection.Add(keyworkList[index].IndexRange);
                    keyworkList.RemoveAt(index);
                }
            }

            return flag;
        }
        #endregion

        #region Parser
        /// <summary>
        /// status reports which parts matched, regardless of the accept type, while the return
        /// value applies _acceptType. An unknown accept type returns false but still sets status.
        /// </summary>
        public static bool CheckValidation(CCArrayList<StructKeyword> keywordList, GcodeRule rule, out RuleStatus status)
        {
            bool checkKeywords = false;
            status = RuleStatus.None;

            bool keyMatch = checkKey(keywordList, rule);
            bool attMatch = checkAtts(keywordList, rule);
            if (keyMatch && attMatch)
            {
                status = RuleStatus.KeyWordsAndAttributes;
            }
            else if (attMatch)
            {
                status = RuleStatus.Attribute;
            }
            else if (keyMatch)
            {
                status = RuleStatus.KeyWords;
            }

            switch (rule._acceptType)
            {
                case e_acceptType.KeyWord:
                    if (keyMatch) checkKeywords = true;
                    break;
                case e_acceptType.KeyWordAndAtts:
                    if (keyMatch && (attMatch))
                    {
                        checkKeywords = true;
                    }
                    break;
                case e_acceptType.KeyWordOrAtts:
                    if (attMatch || keyMatch)
                    {
                        checkKeywords = true;
                    }
                    break;
                default:
                    break;
            }
            return checkKeywords;
        }

        public static int SearchRule(CCArrayList<StructKeyword> line, GcodeRuleLibrary library, out RuleStatus status)
        {
            return searchNextRule(line, library, 0,out status);
           
        }

        /// <summary>
        /// Returns the first rule at or after startIndex that validates, or -1. status is
        /// overwritten by each rule tested, so on -1 it holds the last rule's status, not
        /// necessarily None. It stays None only when startIndex is at or past the end.
        /// </summary>
        public static int searchNextRule(CCArrayList<StructKeyword> line, GcodeRuleLibrary library, int startIndex,out RuleStatus status)
        {
            int index = -1;
            status = RuleStatus.None;
            for (int i = startIndex; i < library._rules.Count; i++)
            {
                if (CheckValidation(line, library._rules[i],out status))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Compares the number exactly against Decimal and returns the first matching position, or
        /// -1.
        /// </summary>
        private static int searchKeyword(CCArrayList<StructKeyword> line, char chKeyword, decimal numKeyword)
        {
            int index = -1;
            for (int i = 0; i < line.Count; i++)
            {
                StructKeyword temp = line[i];
                if (chKeyword == temp.Key && numKeyword == temp.Decimal)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private static int searchKeyword(CCArrayList<StructKeyword> line, char chKeyword)
        {
            int index = -1;
            for (int i = 0; i < line.Count; i++)
            {
                StructKeyword temp = line[i];
                if (chKeyword == temp.Key )
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// With an empty _keyWord the letter defaults to a space, which matches only a word whose
        /// Key is a space.
        /// </summary>
        private static bool checkKey(CCArrayList<StructKeyword> line, GcodeRule rule)
        {
            bool flag = false;
            char ch=' ';
            if (rule._keyWord.Length > 0)
            {
                ch = rule._keyWord[0];
            }

            if (rule._keynumber != -1)
            {
                int keyIndex = searchKeyword(line, ch, rule._keynumber);
                if (keyIndex != -1) flag = true;
            }
            else
            {
                int keyIndex = searchKeyword(line, ch);
                if (keyIndex != -1) flag = true;
            }

            return flag;
        }

        /// <summary>
        /// True as soon as any single attribute letter is present, so a rule with no attributes
        /// never matches here.
        /// </summary>
        private static bool checkAtts(CCArrayList<StructKeyword> line, GcodeRule rule)
        {
            bool flag = false;
            foreach (GcodeAtt att in rule._atts)
            {
                string check = att._keyWord;
                if (check.Length > 0)
                {
                    char ch = check[0];

                    int attIndex = searchKeyword(line, ch);
                    if (attIndex != -1)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }
        #endregion

    }


}
