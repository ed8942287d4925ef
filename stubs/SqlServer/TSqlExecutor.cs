// Stand-in for Microsoft SQL Server: carries the T-SQL that the tool sends over to SQLite and runs
// it, with IF [NOT] EXISTS / ELSE, BEGIN ... END, RETURN and DECLARE interpreted here.
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// A failure of the T-SQL itself, sent back to the client as a SQL error.
    /// </summary>
    public class TSqlException : Exception
    {
        public TSqlException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The outcome of one statement: a result set (Columns not null) or a count of changed rows.
    /// </summary>
    public class StatementResult
    {
        public List<string> Columns;
        public List<object[]> Rows;
        public long Count;
    }

    public class TSqlExecutor
    {
        private static readonly HashSet<string> StatementStarts = new HashSet<string>
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "IF", "ELSE", "BEGIN", "END", "RETURN", "DECLARE"
        };

        private static readonly HashSet<string> CompoundWords = new HashSet<string> { "UNION", "ALL", "EXCEPT", "INTERSECT" };

        /// <summary>
        /// (cast(CAST(col AS NTEXT) as xml)).value('xpath','type'), the XML reads of the tool.
        /// </summary>
        private static readonly Regex XmlValue = new Regex(
            @"\(\s*cast\s*\(\s*cast\s*\(\s*([\w.]+)\s+as\s+ntext\s*\)\s*as\s+xml\s*\)\s*\)\s*\.\s*value\s*\(\s*N?('(?:[^']|'')*')\s*,\s*N?'[^']*'\s*\)",
            RegexOptions.IgnoreCase);

        private static readonly Regex InformationSchemaTables = new Regex(@"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b", RegexOptions.IgnoreCase);

        private static readonly Regex SysColumns = new Regex(@"\bsys\s*\.\s*columns\b", RegexOptions.IgnoreCase);

        private readonly SqliteConnection db;

        public TSqlExecutor(SqliteConnection db)
        {
            this.db = db;
            // In this stub getdate returns formatted local-time text, and object_id returns the
            // name passed to it, unlike SQL Server, which returns a datetime value and an integer
            // object id.
            db.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            db.CreateFunction("object_id", (string name) => name);
            db.CreateFunction("xml_value", (string xml, string path) => XPathValue(xml, path));
        }

        /// <summary>
        /// Runs a batch; each statement that ran gives one result, in order.
        /// </summary>
        public List<StatementResult> Execute(string sql, IDictionary<string, object> parameters)
        {
            var tokens = Tokenize(Rewrite(sql));
            var results = new List<StatementResult>();
            var pos = 0;
            while (pos < tokens.Count && Run(tokens, ref pos, true, parameters, results))
            {
            }

            return results;
        }

        /// <summary>
        /// Reads one statement from pos and runs it when execute is set; false once RETURN ran.
        /// </summary>
        private bool Run(List<Token> t, ref int pos, bool execute, IDictionary<string, object> parameters, List<StatementResult> results)
        {
            switch (t[pos].Upper)
            {
                case "IF":
                    pos++;
                    var condition = TakeStatement(t, ref pos);
                    var isTrue = execute && Evaluate(condition, parameters);
                    var go = Run(t, ref pos, execute && isTrue, parameters, results);
                    if (go && pos < t.Count && t[pos].Upper == "ELSE")
                    {
                        pos++;
                        go = Run(t, ref pos, execute && !isTrue, parameters, results);
                    }

                    return go;
                case "BEGIN":
                    pos++;
                    var goOn = true;
                    while (pos < t.Count && t[pos].Upper != "END")
                    {
                        goOn = Run(t, ref pos, execute && goOn, parameters, results) && goOn;
                    }

                    pos++;
                    return goOn;
                case "RETURN":
                    pos++;
                    return !execute;
                // DECLARE is skipped without effect in this stub, unlike SQL Server, which
                // declares the variable; using such a variable later fails with "Must declare the
                // scalar variable" unless it arrives as a parameter.
                case "DECLARE":
                    TakeStatement(t, ref pos);
                    return true;
                case "ELSE":
                case "END":
                    throw new TSqlException("Incorrect syntax near '" + t[pos].Text + "'.");
                default:
                    var statement = TakeStatement(t, ref pos);
                    if (execute)
                    {
                        results.Add(RunStatement(statement, parameters));
                    }

                    return true;
            }
        }

        /// <summary>
        /// Takes the tokens from pos up to the start of the next statement at nesting depth 0.
        /// </summary>
        private static List<Token> TakeStatement(List<Token> t, ref int pos)
        {
            var statement = new List<Token> { t[pos++] };
            var depth = 0;
            var cases = 0;
            for (; pos < t.Count; pos++)
            {
                var word = t[pos].Upper;
                if (t[pos].Text == "(")
                {
                    depth++;
                }
                else if (t[pos].Text == ")")
                {
                    depth--;
                }
                else if (word == "CASE")
                {
                    cases++;
                }
                else if (word == "END" && cases > 0)
                {
                    cases--;
                }
                else if (depth == 0 && word != null && StatementStarts.Contains(word)
                         && !(word == "SELECT" && CompoundWords.Contains(t[pos - 1].Upper ?? "")))
                {
                    break;
                }

                statement.Add(t[pos]);
            }

            return statement;
        }

        private bool Evaluate(List<Token> condition, IDictionary<string, object> parameters)
        {
            using var command = Command("SELECT CASE WHEN " + Join(condition) + " THEN 1 ELSE 0 END", condition, parameters);
            return Convert.ToInt64(command.ExecuteScalar()) == 1;
        }

        private StatementResult RunStatement(List<Token> statement, IDictionary<string, object> parameters)
        {
            using var command = Command(Join(RewriteUpdateFrom(statement)), statement, parameters);
            if (statement[0].Upper != "SELECT")
            {
                return new StatementResult { Count = command.ExecuteNonQuery() };
            }

            using var reader = command.ExecuteReader();
            var result = new StatementResult { Columns = new List<string>(), Rows = new List<object[]>() };
            for (var i = 0; i < reader.FieldCount; i++)
            {
                result.Columns.Add(reader.GetName(i));
            }

            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                result.Rows.Add(row);
            }

            result.Count = result.Rows.Count;
            return result;
        }

        /// <summary>
        /// A SQLite command that binds only the parameters which the tokens name.
        /// </summary>
        private SqliteCommand Command(string sql, List<Token> tokens, IDictionary<string, object> parameters)
        {
            var command = db.CreateCommand();
            command.CommandText = sql;
            foreach (var name in tokens.Where(x => x.Text.StartsWith('@')).Select(x => x.Text).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                if (!parameters.TryGetValue(name, out var value))
                {
                    throw new TSqlException($"Must declare the scalar variable \"{name}\".");
                }

                command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            }

            return command;
        }

        /// <summary>
        /// UPDATE alias SET ... FROM table alias WHERE ... becomes UPDATE table AS alias SET ... WHERE ...
        /// </summary>
        private static List<Token> RewriteUpdateFrom(List<Token> s)
        {
            var from = s.FindIndex(x => x.Upper == "FROM");
            var where = s.FindIndex(x => x.Upper == "WHERE");
            if (s[0].Upper != "UPDATE" || from < 0 || where != from + 3 || !s[from + 2].Text.Equals(s[1].Text, StringComparison.OrdinalIgnoreCase))
            {
                return s;
            }

            var result = new List<Token> { s[0], new Token(" ", s[from + 1].Text), new Token(" ", "AS"), s[1] };
            result.AddRange(s.Skip(2).Take(from - 2));
            result.AddRange(s.Skip(where));
            return result;
        }

        private static string Rewrite(string sql)
        {
            // The type argument of .value is matched but dropped, so the result always stays text,
            // unlike SQL Server, which converts it to the named type.
            sql = XmlValue.Replace(sql, "xml_value($1, $2)");
            // This view holds only TABLE_NAME, unlike SQL Server's INFORMATION_SCHEMA.TABLES,
            // which also has catalog, schema and type columns.
            sql = InformationSchemaTables.Replace(sql, "(select name as TABLE_NAME from sqlite_master where type = 'table')");
            // Object_ID here holds the table name rather than an integer as in SQL Server, which
            // matches the object_id function above.
            return SysColumns.Replace(sql, "(select p.name as Name, m.name as Object_ID from sqlite_master m join pragma_table_info(m.name) p where m.type = 'table')");
        }

        /// <summary>
        /// The text of the first node that the XPath finds, or NULL when there is none.
        /// </summary>
        private static string XPathValue(string xml, string path)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(xml);
            return document.SelectSingleNode(path)?.InnerText;
        }

        private static string Join(IEnumerable<Token> tokens)
        {
            var text = new StringBuilder();
            foreach (var token in tokens)
            {
                text.Append(token.Lead).Append(token.Text);
            }

            return text.ToString();
        }

        /// <summary>
        /// Splits T-SQL into tokens already carried over to SQLite: N'..' loses its N, [name] becomes
        /// "name", a string alias after AS becomes a name, + becomes ||, and a number glued to a
        /// word is parted from it.
        /// </summary>
        private static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            var i = 0;
            var glued = false;
            while (true)
            {
                var start = i;
                while (i < sql.Length && char.IsWhiteSpace(sql[i]))
                {
                    i++;
                }

                if (i >= sql.Length)
                {
                    return tokens;
                }

                var lead = glued && i == start ? " " : sql.Substring(start, i - start);
                glued = false;
                var c = sql[i];
                string text;
                if ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'')
                {
                    i++;
                    text = ReadQuoted(sql, ref i, '\'');
                }
                else if (c == '\'' || c == '"')
                {
                    text = ReadQuoted(sql, ref i, c);
                }
                else if (c == '[')
                {
                    var name = ReadQuoted(sql, ref i, ']');
                    text = "\"" + name.Substring(1, name.Length - 2).Replace("]]", "]").Replace("\"", "\"\"") + "\"";
                }
                else if (char.IsDigit(c))
                {
                    var numberStart = i;
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.'))
                    {
                        i++;
                    }

                    text = sql.Substring(numberStart, i - numberStart);
                    glued = i < sql.Length && char.IsLetter(sql[i]);
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    var wordStart = i;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$'))
                    {
                        i++;
                    }

                    text = sql.Substring(wordStart, i - wordStart);
                }
                else
                {
                    var pair = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                    text = pair == "<=" || pair == ">=" || pair == "<>" || pair == "!=" || pair == "||" ? pair : c.ToString();
                    i += text.Length;
                }

                // Every + becomes string concatenation in this stub, unlike SQL Server, where +
                // adds numbers when both sides are numeric.
                if (text == "+")
                {
                    text = "||";
                }
                else if (text[0] == '\'' && tokens.Count > 0 && tokens[^1].Upper == "AS")
                {
                    text = "\"" + text.Substring(1, text.Length - 2).Replace("''", "'").Replace("\"", "\"\"") + "\"";
                }

                tokens.Add(new Token(lead, text));
            }
        }

        /// <summary>
        /// Reads a quoted run from sql[i] to its closing quote, where a doubled quote stands for
        /// one; returns it with its quotes.
        /// </summary>
        private static string ReadQuoted(string sql, ref int i, char close)
        {
            var start = i++;
            while (true)
            {
                if (i >= sql.Length)
                {
                    throw new TSqlException("Unclosed quotation mark after the character string '" + sql.Substring(start) + "'.");
                }

                if (sql[i] == close)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == close)
                    {
                        i += 2;
                        continue;
                    }

                    i++;
                    return sql.Substring(start, i - start);
                }

                i++;
            }
        }

        private class Token
        {
            public Token(string lead, string text)
            {
                Lead = lead;
                Text = text;
                Upper = char.IsLetter(text[0]) || text[0] == '_' ? text.ToUpperInvariant() : null;
            }

            public string Lead { get; }

            public string Text { get; }

            /// <summary>
            /// The word in capitals, or null for anything but a word.
            /// </summary>
            public string Upper { get; }
        }
    }
}
