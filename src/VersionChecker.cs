/*
 * Decides from a branch name whether the tool may run. Only the text before the first underscore
 * counts, and it must parse as an int in SupportedVersions, so '2021_x' passes while 'main_x' and
 * '2019' fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport
{
    public class VersionChecker
    {
        private static readonly List<int> SupportedVersions = new List<int>() { 2020, 2021 };
        public bool IsVersionCorrect(string branchNumber)
        {
            var branch = branchNumber.Split('_')[0];

            if (branch.Equals("main", StringComparison.InvariantCultureIgnoreCase))
                return false;

            return int.TryParse(branch, out var version) && SupportedVersions.Contains(version);
        }
    }
}
