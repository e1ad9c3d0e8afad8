/*
 * Defines one migration step that upgrades data of type T from one format version to the next. It
 * also provides a CI-only check that an ordered list of such steps forms one unbroken chain from
 * format version 1 up to the latest version.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace alsanor.spiritbubbles.application
{
    public abstract class BaseMigration<T> where T : class
    {
        public abstract int FromFormatVersion { get; }

        public abstract int ToFormatVersion { get; }

        public abstract void Execute(T data);

        /// <summary>
        /// The Conditional attribute drops every call to this method unless SPIRIT_BUBBLES_CI is
        /// defined. Example: steps 1→2, 2→3, 3→4 with latest 4 pass, while steps 1→2, 3→4 fail at
        /// index 0.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public static void CI_SanityCheckMigrations(List<BaseMigration<T>> migrations, int latestFormatVersion)
        {
            if (migrations.Count == 0)
            {
                if (latestFormatVersion > 1)
                {
                    throw new UnityEngine.UnityException("No migration, but formatVersion > 1");
                }
                return;
            }

            if (migrations[0].FromFormatVersion != 1)
            {
                throw new UnityEngine.UnityException("Migrations must start at format version 1");
            }

            if (migrations[migrations.Count - 1].ToFormatVersion != latestFormatVersion)
            {
                throw new UnityEngine.UnityException("Format version should end at current format version: " + latestFormatVersion);
            }

            for (int i = 0; i < migrations.Count - 1; i++)
            {
                if (migrations[i].ToFormatVersion != migrations[i + 1].FromFormatVersion)
                {
                    throw new UnityEngine.UnityException("Format versions of subsequent migrations do not match: " + i);
                }
            }
        }
    }


}
