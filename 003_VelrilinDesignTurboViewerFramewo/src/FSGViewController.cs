/*
 * Turns a free-text search query, sort property names and a group property name into compiled LINQ
 * delegates over a sequence of TSource, and applies them on request. The nested QueryParser splits
 * the query into segments keyed by registered prefixes such as "Name:" and maps each segment to a
 * property name. GenerateFilterQuery then builds one predicate per property, ORs comma-separated
 * values within a property and ANDs the properties, and compiles a single Where-style call.
 * Sorting keeps a list of compiled ordering stages that the Get methods chain after a seed
 * ordering. When TSource is string, int, long or bool, the element itself stands in for every
 * property. Patterns must be registered before a query is set, because the filter is built at the
 * moment the query changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    ///     FilteringSortingGroupingViewController
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    public partial class FSGViewController<TSource>
    {
        #region Private Types

        /// <summary>
        ///     Реализует парсер строки, с удалением поисковых слов из строки поиска, и разбиение строки на пары ключ-значение.
        /// </summary>
        private sealed class QueryParser
        {
            #region Fields

            /// <summary>
            /// Maps a query prefix, compared ignoring case, to the property name it filters. The
            /// first key the dictionary enumerates also receives any text that appears before the
            /// first recognised prefix.
            /// </summary>
            [NotNull] public readonly Dictionary<string, string> DefaultPatterns =
                new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Splits the query into tokens made of anything except commas and whitespace. For
            /// example, "Name:Ivan, Petr" yields the tokens "Name:Ivan" and "Petr".
            /// </summary>
            [NotNull] private readonly Regex _blankRegex = new Regex(@"[^,\s]+", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            /// <summary>
            /// Splits a stored value on commas only, so spaces inside a value survive. For example,
            /// "IVAN PETR, OLEG" yields "IVAN PETR" and " OLEG", and the second is trimmed by the
            /// caller.
            /// </summary>
            [NotNull] private readonly Regex _commaRegex = new Regex(@"[^,]+", RegexOptions.Compiled | RegexOptions.IgnoreCase);


            /// <summary>
            /// Finds the first run of word characters followed by a colon anywhere in a token, not
            /// only at its start. For example, in "x-Name:Ivan" it matches "Name:".
            /// </summary>
            [NotNull] private readonly Regex _generalRegex = new Regex(@"(\w+[\:])", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            /// <summary>
            /// Holds the result of the last parse, keyed by property name (the values of
            /// DefaultPatterns, not the prefixes). GetValuesFromKeyName reads from it.
            /// </summary>
            [NotNull] private readonly NameValueCollection _queryDictionary = new NameValueCollection();

            [NotNull] private string _query = String.Empty;

            /// <summary>
            /// Used only when _query is empty: GetValuesFromQuery then copies it into _query. A
            /// later SetQuery with the same text therefore returns false.
            /// </summary>
            private string _postfix = String.Empty;

            #endregion

            #region Constructors

            /// <summary>
            ///     Конструктор по умолчанию.
            /// </summary>
            public QueryParser()
            {
                // With SpaceSensitivity true, consecutive plain tokens are joined back together
                // with their original separators, and the joined text is split on commas later.
                // With it false, each whitespace-delimited token becomes a separate value. Example
                // in false mode: "Name:Ivan Petr" first adds "Petr" under Name, then adds "Ivan"
                // at the end, and the NameValueCollection joins them as "Petr,Ivan".
                SpaceSensitivity = true;
            }

            #endregion

            #region Properties

            /// <summary>
            /// The getter is private, so only the parser itself reads this value; the outer class
            /// sets it through SetSpaceSensitivity.
            /// </summary>
            public bool SpaceSensitivity { private get; set; }

            #endregion

            #region Public Methods

            /// <summary>
            ///     Возвращает значения для ключа в поисковом запросе.
            /// </summary>
            /// <returns></returns>
            [NotNull]
            public IEnumerable<string> GetValuesFromKeyName(string key)
            {
                // Precondition: key must be one of the property names returned by the last
                // GetValuesFromQuery. For any other key the collection indexer yields null, and
                // the ToUpper call fails.
                var keys = new List<string>();

                // Values are upper-cased here so that GetContainsLambda can compare them against
                // upper-cased property text. Boolean.TryParse still accepts "TRUE" and "FALSE" in
                // this form.
                var matches = _commaRegex.Matches(_queryDictionary[key].ToUpper());

                foreach (Match keyMatch in matches)
                {
                    var value = keyMatch.Value.Trim();
                    // Segments that are empty or whitespace only, as produced by ",," or a
                    // trailing comma, are dropped.
                    if (!String.IsNullOrEmpty(value))
                    {
                        keys.Add(value);
                    }
                }

                return keys;
            }

            /// <summary>
            ///     Возвращает все поисковые слова.
            /// </summary>
            /// <returns></returns>
            [CanBeNull]
            public string[] GetValuesFromQuery()
            {
                // An empty query falls back to the postfix. This assignment overwrites _query, so
                // the postfix becomes the current query.
                if (String.IsNullOrEmpty(_query))
                {
                    _query = _postfix;
                }

                if (!String.IsNullOrEmpty(_query))
                {
                    var startIndex = 0;
                    var lastKey = String.Empty;
                    var existKey = String.Empty;

                    // Takes whichever key the dictionary enumerates first as the fallback owner of
                    // unprefixed text. If no patterns are registered, the fallback stays empty,
                    // and the DefaultPatterns[key] lookup at the copy loop throws
                    // KeyNotFoundException for that empty key.
                    foreach (var pattern in DefaultPatterns.Keys)
                    {
                        existKey = pattern;
                        break;
                    }
                    var temp = new StringBuilder(String.Empty);
                    var dictionary = new NameValueCollection();
                    // Trace with SpaceSensitivity true for "Name:Ivan Petr, Oleg": the token
                    // "Name:Ivan" (ending at index 9) starts temp as "Ivan". The token "Petr" adds
                    // 1 separator char, giving "Ivan Petr". The token "Oleg" adds ", ", giving
                    // "Ivan Petr, Oleg". This final text is stored under Name.
                    var matches = _blankRegex.Matches(_query);

                    foreach (Match match in matches)
                    {
                        var value = match.Value;
                        // currIndex is the end of this token in _query. Subtracting the previous
                        // end (startIndex) and the token length gives the number of separator
                        // characters between the two tokens.
                        var currIndex = match.Index + match.Length;

                        var generalMatch = _generalRegex.Match(value);

                        if (generalMatch.Success)
                        {
                            var key = generalMatch.Value;
                            // Drops the trailing colon, so "Name:" becomes the lookup key "Name".
                            var trimKey = key.Remove(generalMatch.Length - 1);

                            // A word followed by a colon that is not a registered prefix falls
                            // through to be treated as plain text, colon included.
                            if (DefaultPatterns.ContainsKey(trimKey))
                            {
                                var rangeValue = temp.ToString();

                                if (!String.IsNullOrEmpty(rangeValue))
                                {
                                    // Flushes the text collected for the previous key before
                                    // switching keys. If the same prefix appears twice, the
                                    // NameValueCollection keeps both values joined by a comma, so
                                    // "Name:Ivan Name:Petr" yields "Ivan,Petr".
                                    dictionary.Add(String.IsNullOrEmpty(lastKey) ? existKey : lastKey,
                                        rangeValue);
                                }

                                lastKey = trimKey;
                                // The new key's text starts with the rest of the token after the
                                // prefix. The separator before the prefix token is not carried
                                // over, because temp is replaced here.
                                temp = new StringBuilder(value.Remove(generalMatch.Index,
                                    generalMatch.Length));
                            }
                            else if (SpaceSensitivity)
                            {
                                // Copies the original separators from _query, so commas and spaces
                                // between tokens are preserved for the comma split done later.
                                var range = currIndex - startIndex - match.Length;
                                for (var j = 0; j < range; j++)
                                {
                                    temp.Append(_query[startIndex + j]);
                                }

                                temp.Append(value);
                            }
                            else
                            {
                                dictionary.Add(String.IsNullOrEmpty(lastKey) ? existKey : lastKey, value);
                            }
                        }
                        else if (SpaceSensitivity)
                        {
                            var range = currIndex - startIndex - match.Length;
                            for (var j = 0; j < range; j++)
                            {
                                temp.Append(_query[startIndex + j]);
                            }

                            temp.Append(value);
                        }
                        else
                        {
                            dictionary.Add(String.IsNullOrEmpty(lastKey) ? existKey : lastKey, value);
                        }

                        // Advances past this token, so the next gap is measured from the end of
                        // this token.
                        startIndex = currIndex;
                    }

                    var resValue = temp.ToString();

                    if (!String.IsNullOrEmpty(resValue))
                    {
                        // Flushes the text still pending for the last key seen, or for the
                        // fallback key if no prefix was found.
                        dictionary.Add(String.IsNullOrEmpty(lastKey) ? existKey : lastKey, resValue);
                    }

                    // Rebuilt from scratch on every parse. Two prefixes mapped to the same
                    // property overwrite each other here, because the indexer replaces the value
                    // and the later key in AllKeys wins.
                    _queryDictionary.Clear();

                    foreach (var key in dictionary.AllKeys)
                    {
                        _queryDictionary[DefaultPatterns[key]] = dictionary[key];
                    }

                    // Returns property names, not prefixes. If the query held only whitespace, no
                    // tokens match and the result is an empty array rather than null.
                    return _queryDictionary.AllKeys;
                }

                // Null only when both the query and the postfix are null or empty.
                // GenerateFilterQuery then removes any filter.
                return null;
            }

            /// <summary>
            ///     Задать поисковый запрос
            /// </summary>
            /// <param name="filter"></param>
            public bool SetQuery(string filter)
            {
                // An ordinal comparison means a change in letter case counts as a new query. The
                // false result lets SetFilterQuery skip rebuilding the filter for identical text.
                if (String.CompareOrdinal(_query, filter) != 0)
                {
                    _query = filter;
                }
                else
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            ///     Задать строку, которая будет добавлена в конец строки запроса (используется при автозаполнении).
            /// </summary>
            /// <param name="postfix">Строка, которая будет добавлена в конец строки запроса.</param>
            public void AddPostfix(string postfix)
            {
                _postfix = postfix;
            }

            #endregion
        }

        /// <summary>
        ///     Используется для хранения информации о свойстве и способе его сортировки.
        /// </summary>
        private sealed class SortDescription
        {
            #region Constructors

            /// <summary>
            /// Pairs a property name with a direction. GenerateSortingQueries resolves the name and
            /// picks the ordering method from the direction.
            /// </summary>
            public SortDescription(string name, bool isAscending)
            {
                PropertyName = name;
                IsAscending = isAscending;
            }

            #endregion

            #region Properties

            public bool IsAscending { get; private set; }

            [NotNull]
            public string PropertyName { get; private set; }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Compiled delegate that applies the Where-style call to a sequence. When it is null,
        /// GetFilteredAndSortedCollection does not filter.
        /// </summary>
        [CanBeNull] private Func<IEnumerable<TSource>, IEnumerable<TSource>> _filterExpression;

        /// <summary>
        /// When null, GetGrouppedCollection groups by each element's ToString().
        /// </summary>
        [CanBeNull] private Func<IEnumerable<TSource>, IEnumerable<IGrouping<string, TSource>>> _groupExpression;

        /// <summary>
        /// Keeps the query, patterns and parse results across SetFilterQuery calls.
        /// </summary>
        [NotNull] private readonly QueryParser _queryParser = new QueryParser();

        /// <summary>
        /// Guards only the filter and group delegate fields through their properties.
        /// _sortExpressions is read and rebuilt without it.
        /// </summary>
        [NotNull] private readonly object _thisLock = new object();

        private readonly Type _typeOfTSource = typeof(TSource);

        /// <summary>
        /// Set in Initialize for string, int, long and bool. When it is set, every property name
        /// resolves to the element type itself, and the element is used directly as the filter,
        /// sort or group key.
        /// </summary>
        private bool _isSourceSimpleType;

        /// <summary>
        /// Compiled ordering stages applied in list order after the seed ordering.
        /// GenerateSortingQueries clears and refills this list.
        /// </summary>
        [NotNull] private List<Func<IOrderedEnumerable<TSource>, IOrderedEnumerable<TSource>>> _sortExpressions;

        /// <summary>
        /// Recorded by Initialize and SetSortingQuery, but no ordering stage is built from it until
        /// SetSortingQuery runs.
        /// </summary>
        [NotNull] private string _sortby;

        [NotNull] private string _thensortby;

        #endregion

        #region Constructors

        public FSGViewController()
        {
            // Starts with no sort properties, ascending direction, no filter and no grouping.
            Initialize(String.Empty, String.Empty, true);
        }

        /// <summary>
        /// The sort names are only stored here; the collection stays unsorted until SetSortingQuery
        /// is called.
        /// </summary>
        public FSGViewController(string sortProperty, string thenSortProperty, bool sortDirection = true)
        {
            Initialize(sortProperty, thenSortProperty, sortDirection);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Direction last given for the primary sort. Changing it has no effect on ordering unless
        /// SetSortingQuery rebuilds the stages.
        /// </summary>
        public bool IsAscending { get; private set; }

        private Func<IEnumerable<TSource>, IEnumerable<TSource>> FilterExpression
        {
            get
            {
                lock (_thisLock)
                {
                    return _filterExpression;
                }
            }
            set
            {
                lock (_thisLock)
                {
                    _filterExpression = value;
                }
            }
        }

        private Func<IEnumerable<TSource>, IEnumerable<IGrouping<string, TSource>>> GroupExpression
        {
            get
            {
                lock (_thisLock)
                {
                    return _groupExpression;
                }
            }
            set
            {
                lock (_thisLock)
                {
                    _groupExpression = value;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Возвращает отсортированный и отфильтрованный список на основе источника.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        [CanBeNull]
        public IEnumerable<TSource> GetFilteredAndSortedCollection(IEnumerable<TSource> source)
        {
            if (source == null)
            {
                return null;
            }

            IOrderedEnumerable<TSource> res;

            if (FilterExpression != null)
            {
                var filted = FilterExpression(source);
                // The seed OrderBy turns the filtered sequence into an IOrderedEnumerable so the
                // stored stages can be chained onto it. Its key is false for every non-null
                // element, so on its own the stable sort keeps the source order.
                res = filted.OrderBy(i => i.Equals(null));
            }
            else
            {
                res = source.OrderBy(i => i.Equals(null));
            }

            // Each stage wraps the previous ordering. Evaluation is deferred, so nothing is sorted
            // until the result is enumerated.
            foreach (var sort in _sortExpressions)
            {
                res = sort(res);
            }

            return res.AsEnumerable();
        }

        /// <summary>
        ///     Возвращает отсортированную коллекцию.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        [CanBeNull]
        public IEnumerable<TSource> GetSortedCollection(IEnumerable<TSource> source)
        {
            if (source == null)
            {
                return null;
            }

            // Same seed ordering as in GetFilteredAndSortedCollection, but FilterExpression is not
            // applied.
            var res = source.OrderBy(i => i.Equals(null));

            foreach (var sort in _sortExpressions)
            {
                res = sort(res);
            }

            return res.AsEnumerable();
        }

        /// <summary>
        ///     Возвращает сгруппированную коллекцию, по одному или нескольким свойствам.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        [CanBeNull]
        public IEnumerable<IGrouping<string, TSource>> GetGrouppedCollection(IEnumerable<TSource> source)
        {
            if (source == null)
            {
                return null;
            }

            // Without a compiled string-key grouping, elements are grouped by their ToString()
            // text. For example, ints 1, 1, 2 give groups "1" and "2".
            return GroupExpression != null ? GroupExpression(source) : source.GroupBy(item => item.ToString());
        }

        /// <summary>
        ///     Добавляет выражения для поиска.
        /// </summary>
        /// <param name="pattern">Выражение для поиска.</param>
        /// <param name="property">Свойство для поиска.</param>
        public void RegisterPatterns(string pattern, string property)
        {
            // Dictionary.Add throws ArgumentException if the same prefix, compared ignoring case,
            // is registered twice. The prefix is only recognised in a query if it consists of word
            // characters, as required by _generalRegex.
            _queryParser.DefaultPatterns.Add(pattern, property);
        }

        public void RegisterPostfix(string postfix)
        {
            _queryParser.AddPostfix(postfix);
        }

        /// <summary>
        ///     Задается чувствительность к пробелам для выборки полей, которые разделены запятыми.
        /// </summary>
        /// <param name="spaceSensitivity">Если true - пробелы до и после запятой будут проигнорированны. По умолчанию значение true.</param>
        public void SetSpaceSensitivity(bool spaceSensitivity)
        {
            // Takes effect on the next parse, which happens only when SetFilterQuery receives new
            // text.
            _queryParser.SpaceSensitivity = spaceSensitivity;
        }

        /// <summary>
        ///     Формирует запрос на основании заданных свойств для фильтрации и регистрационных масок для поиска свойств. Значение в свойстве filterProperty может быть
        ///     составным: Name:Ivan Phone:777
        /// </summary>
        /// <param name="filterProperty">Строка с установленным и введенными (мб несколько значений, деленных запятой) значениями SearchPattern значениями поиска.</param>
        public bool SetFilterQuery(string filterProperty)
        {
            // A null query leaves the current filter in place and still reports true.
            if (filterProperty == null)
            {
                return true;
            }
            // Returns false without rebuilding when the text equals the current query. Patterns
            // registered after a query was set are therefore ignored until the query text changes.
            if (_queryParser.SetQuery(filterProperty))
            {
                GenerateFilterQuery();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Генерация сортирующего запроса на основе заданных свойств.
        /// </summary>
        /// <param name="sortProperty">Свойство для сорртировки.</param>
        /// <param name="thenSortProperty">Будет применяться последующая сортировка.</param>
        /// <param name="isAscending">Способ сортировки.</param>
        /// <param name="isAscendingThen">Способ сортировки для последующего свойства.</param>
        public void SetSortingQuery(string sortProperty, string thenSortProperty, bool isAscending, bool isAscendingThen = true)
        {
            // A null primary property leaves the existing sort stages and direction untouched.
            if (sortProperty == null)
            {
                return;
            }

            _sortby = sortProperty;
            _thensortby = thenSortProperty;

            IsAscending = isAscending;

            // A missing secondary property, or one equal to the primary, yields a single stage. An
            // empty string is not null, so it is passed on, and GetPropertyInfo then drops it for
            // non-simple types.
            if (_thensortby != null && String.CompareOrdinal(_sortby, _thensortby) != 0)
            {
                GenerateSortingQueries(new SortDescription(_sortby, IsAscending),
                    new SortDescription(_thensortby, isAscendingThen));
            }
            else
            {
                GenerateSortingQueries(new SortDescription(_sortby, IsAscending));
            }
        }

        /// <summary>
        ///     Устанавливает запрос для группирования по заданному свойству.
        /// </summary>
        /// <param name="groupProperty"></param>
        public void SetGroupingQuery(string groupProperty)
        {
            // A null or empty name keeps the current grouping.
            if (String.IsNullOrEmpty(groupProperty))
            {
                return;
            }

            GenerateGroupingQuery(groupProperty);
        }

        #endregion

        #region Private Methods

        [NotNull]
        private static LambdaExpression GetContainsLambda([NotNull] LambdaExpression propertyLambda, string obj)
        {
            // Takes the first method named Contains and calls it with a single string argument.
            var contains = typeof(string).GetMethods().First(m => m.Name == "Contains");
            // First overload named ToUpper. This assumes it is the parameterless one, so
            // Expression.Call gets no arguments. A null property value is treated as empty.
            var toUpper = typeof(string).GetMethods().First(m => m.Name == "ToUpper");
            // Upper-casing the property text mirrors the upper-cased search values, which makes
            // the match case-insensitive. For example, "Ivanov" becomes "IVANOV", which contains
            // "IVAN".
            var propertyUpper = Expression.Lambda(Expression.Call(
                    Expression.Coalesce(propertyLambda.Body, Expression.Constant(String.Empty)), toUpper),
                propertyLambda.Parameters.ToArray());

            // Coalescing a null property to an empty string means it can never contain the
            // non-empty keys that GetValuesFromKeyName returns, so such an element is not matched.
            return
                Expression.Lambda(Expression.Call(propertyUpper.Body, contains, Expression.Constant(obj)),
                    propertyLambda.Parameters.ToArray());
        }

        [NotNull]
        private static LambdaExpression GetEqualLambda([NotNull] ParameterExpression sourceItem, Expression property, object obj)
        {
            var valueEx = Expression.Constant(obj);
            // Expression.Equal needs matching operand types: an int property is compared with an
            // int constant, a long with a long, and DateTime.Date with a DateTime. That is why
            // each caller parses into the property's exact type.
            var equalEx = Expression.Equal(property, valueEx);
            return Expression.Lambda<Func<TSource, bool>>(equalEx, sourceItem);
        }

        [NotNull]
        private static MethodInfo MethodOf([NotNull] Expression<Func<object>> method)
        {
            // The lambda body must itself be a method call. The call is only inspected for its
            // MethodInfo and is never run.
            var methodBody = (MethodCallExpression) method.Body;
            var methodInfo = methodBody.Method;
            return methodInfo;
        }

        private void GenerateFilterQuery()
        {
            // The Method delegate returns a generic method definition with one type parameter.
            // MakeGenericMethod later closes it over TSource.
            Method whereMethodGeneric = WhereMethod;
            var patterns = _queryParser.GetValuesFromQuery();

            if (patterns != null)
            {
                LambdaExpression lambdaAnd = null;
                // A single item parameter is shared by every property predicate, so their bodies
                // can be combined into one lambda.
                var paramItemEx = Expression.Parameter(_typeOfTSource, "item");
                var paramExprEx = Expression.Parameter(typeof (IEnumerable<TSource>), "expr");

                foreach (var pattern in patterns)
                {
                    // Property names that do not exist on TSource are skipped.
                    var propertyInfo = GetPropertyInfo(pattern);

                    if (propertyInfo == null)
                    {
                        continue;
                    }

                    // Null when the property type is unsupported or none of its values parse. In
                    // that case the property adds no condition.
                    var lambdaEx = GetFilterLambdaExpression(paramItemEx, propertyInfo, pattern);

                    if (lambdaAnd == null)
                    {
                        lambdaAnd = lambdaEx;
                    }
                    else if (lambdaEx != null)
                    {
                        // Expression.And on booleans is a non-short-circuit logical AND, so every
                        // property condition must hold. For example, "Name:Ivan Phone:777" with an
                        // int Phone matches only items whose Name contains IVAN and whose Phone
                        // equals 777.
                        var binaryAndEx = Expression.And(lambdaAnd.Body, lambdaEx.Body);
                        lambdaAnd = Expression.Lambda<Func<TSource, bool>>(binaryAndEx, paramItemEx);
                    }
                }

                if (lambdaAnd != null)
                {
                    var whereCallEx = Expression.Call(whereMethodGeneric().MakeGenericMethod(_typeOfTSource),
                        paramExprEx, lambdaAnd);
                    FilterExpression =
                        Expression.Lambda<Func<IEnumerable<TSource>, IEnumerable<TSource>>>(whereCallEx, paramExprEx)
                            .Compile();
                }
                else if (!_isSourceSimpleType)
                {
                    // Reached when a query exists but produced no predicate. If the query named
                    // properties, the filter keeps only null elements, which usually hides
                    // everything. If the query had no tokens, the filter keeps only non-null
                    // elements.
                    var constNull = Expression.Constant(null);
                    var equalNull = patterns.Count() != 0
                        ? Expression.Equal(paramItemEx, constNull)
                        : Expression.NotEqual(paramItemEx, constNull);
                    var lambdaItemNull = Expression.Lambda<Func<TSource, bool>>(equalNull, paramItemEx);

                    var whereCallEx = Expression.Call(whereMethodGeneric().MakeGenericMethod(_typeOfTSource),
                        paramExprEx, lambdaItemNull);
                    FilterExpression =
                        Expression.Lambda<Func<IEnumerable<TSource>, IEnumerable<TSource>>>(whereCallEx, paramExprEx)
                            .Compile();
                }
                else
                {
                    // For simple element types an unusable query removes the filter entirely.
                    FilterExpression = null;
                }
            }
            else
            {
                FilterExpression = null;
            }
        }

        private void GenerateGroupingQuery(string propertyName)
        {
            // An unknown property name leaves the previous grouping in place.
            var propertyInfo = GetPropertyInfo(propertyName);

            if (propertyInfo == null)
            {
                return;
            }

            // GenerateGroupExpression returns null for non-string keys, which resets grouping to
            // the ToString fallback.
            GroupExpression = GenerateGroupExpression(propertyInfo);
        }

        private void GenerateSortingQueries(params SortDescription[] properties)
        {
            if (properties == null)
            {
                return;
            }
            if (properties.Length == 0)
            {
                return;
            }

            // Cleared before the rebuild, so if no property resolves the list stays empty and only
            // the seed ordering applies.
            _sortExpressions.Clear();
            var queryIsStarted = false;

            foreach (var property in properties)
            {
                var propertyInfo = GetPropertyInfo(property.PropertyName);

                if (propertyInfo == null)
                {
                    continue;
                }

                var asc = property.IsAscending;
                Method method;

                // The first property that resolves gets the primary ordering method and every
                // later one gets a ThenBy-style method. queryIsStarted is set only on success, so
                // an unknown first property lets the second become the primary.
                if (queryIsStarted)
                {
                    if (asc)
                    {
                        method = ThenByMethod;
                    }
                    else
                    {
                        method = ThenByDescendingMethod;
                    }
                }
                else
                {
                    if (asc)
                    {
                        method = OrderByMethod;
                    }
                    else
                    {
                        method = OrderByDescendingMethod;
                    }
                    queryIsStarted = true;
                }

                _sortExpressions.Add(GenerateSortExpression(method, propertyInfo));
            }
        }

        /// <summary>
        ///     Возвращает выражение для сортировки коллекции по свойству.
        /// </summary>
        /// <param name="propertyInfo">PropertyInfo, описывающий члена.</param>
        /// <returns></returns>
        [NotNull]
        private Func<IOrderedEnumerable<TSource>, IOrderedEnumerable<TSource>> GenerateSortExpression(Method method, MemberInfo propertyInfo)
        {
            Type propType;
            LambdaExpression lambdaPropEx;
            var paramItemEx = Expression.Parameter(_typeOfTSource, "item");
            var paramExprEx = Expression.Parameter(typeof (IOrderedEnumerable<TSource>), "expr");

            // For simple types the key selector is the identity lambda and the key type is TSource
            // itself.
            if (_isSourceSimpleType)
            {
                propType = propertyInfo as Type;
                lambdaPropEx = Expression.Lambda(paramItemEx, paramItemEx);
            }
            else
            {
                propType = ((PropertyInfo) propertyInfo).PropertyType;
                // Builds an explicit Func<TSource, propType> so that the generic method can be
                // closed over both the element type and the key type.
                var objectType = typeof (Func<,>).MakeGenericType(_typeOfTSource, propType);
                lambdaPropEx = Expression.Lambda(objectType,
                    Expression.MakeMemberAccess(paramItemEx, propertyInfo),
                    paramItemEx);
            }
            // The delegate passed as method must return a generic method definition with two type
            // parameters that accepts the ordered sequence and the key selector.
            var orderByCallEx = Expression.Call(method().MakeGenericMethod(_typeOfTSource, propType), paramExprEx, lambdaPropEx);
            return Expression.Lambda<Func<IOrderedEnumerable<TSource>, IOrderedEnumerable<TSource>>>(orderByCallEx, paramExprEx)
                .Compile();
        }

        /// <summary>
        ///     Возвращает выражение для группировки коллекции по свойству.
        /// </summary>
        /// <param name="propertyInfo">PropertyInfo, описывающий члена.</param>
        /// <returns></returns>
        [CanBeNull]
        private Func<IEnumerable<TSource>, IEnumerable<IGrouping<string, TSource>>> GenerateGroupExpression(MemberInfo propertyInfo)
        {
            // Uses the same delegate pattern as sorting, with the generic method closed over the
            // element type and the key type.
            Method groupByMethod = GroupByMethod;
            Type propType;
            LambdaExpression lambdaPropEx;
            var paramItemEx = Expression.Parameter(_typeOfTSource, "item");
            var paramExprEx = Expression.Parameter(typeof (IEnumerable<TSource>), "expr");


            if (_isSourceSimpleType)
            {
                propType = propertyInfo as Type;
                // Only string keys are supported, because the result must group by string. Any
                // other type returns null and grouping falls back to ToString.
                if (propType != typeof (string))
                {
                    return null;
                }
                lambdaPropEx = Expression.Lambda(paramItemEx, paramItemEx);
            }
            else
            {
                propType = ((PropertyInfo) propertyInfo).PropertyType;
                if (propType != typeof (string))
                {
                    return null;
                }
                var objectType = typeof (Func<,>).MakeGenericType(_typeOfTSource, propType);
                lambdaPropEx = Expression.Lambda(objectType,
                    Expression.MakeMemberAccess(paramItemEx, propertyInfo), paramItemEx);
            }
            var groupByCallEx = Expression.Call(groupByMethod().MakeGenericMethod(_typeOfTSource, propType), paramExprEx, lambdaPropEx);
            return Expression.Lambda<Func<IEnumerable<TSource>, IEnumerable<IGrouping<string, TSource>>>>(groupByCallEx, paramExprEx).Compile();
        }


        [CanBeNull]
        private LambdaExpression GetFilterLambdaExpression([NotNull] ParameterExpression sourceItem, [NotNull] MemberInfo propertyInfo, [NotNull] string propertyName)
        {
            LambdaExpression lambdaAnd = null;
            Type propType;
            Expression lambdaPropEx;
            if (_isSourceSimpleType)
            {
                propType = propertyInfo as Type;
                // For simple types the element itself is the compared value.
                lambdaPropEx = sourceItem;
            }
            else
            {
                propType = ((PropertyInfo) propertyInfo).PropertyType;
                lambdaPropEx = Expression.Property(sourceItem, propertyInfo.Name);
            }

            // Looked up by the property name from the query, the key GetValuesFromQuery stored values
            // under. For a simple source type propertyInfo is the type, whose name is no such key.
            var keys = _queryParser.GetValuesFromKeyName(propertyName);
            // Each comma-separated value contributes one alternative for this property. Values
            // that do not parse as the property's type are skipped; for example, "777,abc" on an
            // int property yields only == 777.
            foreach (var key in keys)
            {
                if (propType == typeof (String))
                {
                    LambdaExpression stringLambdaEx;
                    if (!_isSourceSimpleType)
                    {
                        var objectType = typeof(Func<,>).MakeGenericType(sourceItem.Type, propType);
                        stringLambdaEx = Expression.Lambda(objectType,
                            Expression.MakeMemberAccess(sourceItem, propertyInfo), sourceItem);
                    }
                    else
                    {
                        // For simple types the parameter is used as its own lambda body, which
                        // gives an identity selector on the element.
                        stringLambdaEx = Expression.Lambda(lambdaPropEx, lambdaPropEx as ParameterExpression);
                    }

                    if (lambdaAnd == null)
                    {
                        lambdaAnd = GetContainsLambda(stringLambdaEx, key);
                    }
                    else
                    {
                        // Expression.Or on booleans is a non-short-circuit logical OR, so an item
                        // matches if it contains any of the values.
                        var binaryOrEx = Expression.Or(lambdaAnd.Body,
                            GetContainsLambda(stringLambdaEx, key).Body);
                        lambdaAnd = Expression.Lambda<Func<TSource, bool>>(binaryOrEx, sourceItem);
                    }
                }

                // Only exact Int32, Int64, DateTime, Boolean and String types are handled.
                // Nullable or other types produce no predicate, so the property is ignored.
                if (propType == typeof (Int32))
                {
                    int intValue;

                    if (lambdaAnd == null)
                    {
                        if (Int32.TryParse(key, out intValue))
                        {
                            lambdaAnd = GetEqualLambda(sourceItem, lambdaPropEx, intValue);
                        }
                    }
                    else
                    {
                        if (Int32.TryParse(key, out intValue))
                        {
                            var binaryOrEx = Expression.Or(lambdaAnd.Body,
                                GetEqualLambda(sourceItem, lambdaPropEx, intValue).Body);
                            lambdaAnd = Expression.Lambda<Func<TSource, bool>>(binaryOrEx, sourceItem);
                        }
                    }
                }

                if (propType == typeof (Int64))
                {
                    long longValue;

                    if (lambdaAnd == null)
                    {
                        if (Int64.TryParse(key, out longValue))
                        {
                            lambdaAnd = GetEqualLambda(sourceItem, lambdaPropEx, longValue);
                        }
                    }
                    else
                    {
                        if (Int64.TryParse(key, out longValue))
                        {
                            var binaryOrEx = Expression.Or(lambdaAnd.Body,
                                GetEqualLambda(sourceItem, lambdaPropEx, longValue).Body);
                            lambdaAnd = Expression.Lambda<Func<TSource, bool>>(binaryOrEx, sourceItem);
                        }
                    }
                }

                if (propType == typeof (DateTime))
                {
                    // The property's Date part is compared with the parsed value, which makes any
                    // time-of-day on the property irrelevant. A value parsed with its own
                    // time-of-day can never equal a Date.
                    var dateEx = Expression.Property(lambdaPropEx, "Date");
                    DateTime date;

                    if (lambdaAnd == null)
                    {
                        // DateTime.TryParse uses the current culture, so the accepted date formats
                        // depend on the thread's culture.
                        if (DateTime.TryParse(key, out date))
                        {
                            lambdaAnd = GetEqualLambda(sourceItem, dateEx, date);
                        }
                    }
                    else
                    {
                        if (DateTime.TryParse(key, out date))
                        {
                            var binaryOrEx = Expression.Or(lambdaAnd.Body,
                                GetEqualLambda(sourceItem, dateEx, date).Body);
                            lambdaAnd = Expression.Lambda<Func<TSource, bool>>(binaryOrEx, sourceItem);
                        }
                    }
                }

                if (propType == typeof (Boolean))
                {
                    bool boolValue;

                    if (lambdaAnd == null)
                    {
                        if (Boolean.TryParse(key, out boolValue))
                        {
                            lambdaAnd = GetEqualLambda(sourceItem, lambdaPropEx, boolValue);
                        }
                    }
                    else
                    {
                        if (Boolean.TryParse(key, out boolValue))
                        {
                            var binaryOrEx = Expression.Or(lambdaAnd.Body,
                                GetEqualLambda(sourceItem, lambdaPropEx, boolValue).Body);
                            lambdaAnd = Expression.Lambda<Func<TSource, bool>>(binaryOrEx, sourceItem);
                        }
                    }
                }
            }

            // The result may be null when no value yielded a predicate. GenerateFilterQuery treats
            // that as no condition for this property.
            return lambdaAnd;
        }

        /// <summary>
        /// For simple types any key, even an unknown one, resolves to the element type. Otherwise
        /// the key must match a public property name exactly, including case, or the method returns
        /// null.
        /// </summary>
        private MemberInfo GetPropertyInfo(string key)
        {
            if (_isSourceSimpleType)
            {
                return _typeOfTSource;
            }

            return _typeOfTSource.GetProperty(key);
        }

        private void Initialize(string sortProperty, string thenSortProperty, bool isAscending)
        {
            _sortby = sortProperty;
            _thensortby = thenSortProperty;

            IsAscending = isAscending;

            // The list is created empty here; only GenerateSortingQueries fills it.
            _sortExpressions = new List<Func<IOrderedEnumerable<TSource>, IOrderedEnumerable<TSource>>>();

            // Only these four types count as simple. Other value types such as DateTime are looked
            // up by property name like any class.
            if (typeof (TSource) == typeof (String) || typeof (TSource) == typeof (Int32) ||
                typeof (TSource) == typeof (Int64) ||
                typeof (TSource) == typeof (Boolean))
            {
                _isSourceSimpleType = true;
            }
        }

        #endregion

        /// <summary>
        /// A parameterless source of a MethodInfo. The ordering, grouping and Where producers are
        /// bound to this type and invoked each time a query is generated, and their result is
        /// closed with MakeGenericMethod.
        /// </summary>
        private delegate MethodInfo Method();
    }
}
