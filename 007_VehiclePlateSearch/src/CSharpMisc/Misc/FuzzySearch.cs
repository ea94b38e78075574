using System.Collections.Generic;
using System.Text;
using static CSharpMisc.Misc.FuzzyEntity;

namespace CSharpMisc.Misc
{
    /// <summary>
    /// Сущность. Особая строка для шаблонного поиска.
    /// </summary>
    public class FuzzyEntity
    {
        /// <summary>
        /// This placeholder stands for exactly one unknown character.
        /// </summary>
        protected readonly char SYMBOL = '_';

        /// <summary>
        /// Перечислитель допустимых операций.
        /// </summary>
        public enum EOperation { enInsert, enReplace }

        /// <summary>
        /// Позиция символа.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Генерируемый номер по определённому шаблону.
        /// </summary>
        public string PlateTemplate { get; private set; }

        public EOperation Operation { get; private set; }

        private void initialization(string text, int pos, EOperation operation)
        {
            this.Operation = operation;
            // Position always ends just after the placeholder. Inserting at 2 into "ABC" gives
            // "AB_C" with Position 3.
            this.Position = pos;

            // Insert accepts pos from 0 to text.Length. Replace needs pos below text.Length, or
            // the StringBuilder indexer throws.
            switch (this.Operation)
            {
                case EOperation.enInsert:
                    this.PlateTemplate = text.Insert(this.Position, SYMBOL.ToString());
                    break;
                case EOperation.enReplace:
                    StringBuilder sbuilder = new StringBuilder(text);
                    sbuilder[this.Position] = SYMBOL;
                    this.PlateTemplate = sbuilder.ToString();
                    break;
            }

            //переходим на позицию после замены символа
            this.Position++;
        }

        public FuzzyEntity(string text, int pos)
        {
            initialization(text, pos, EOperation.enReplace);
        }

        public FuzzyEntity(string text, int pos, EOperation operation)
        {
            initialization(text, pos, operation);
        }

        public override string ToString()
        {
            return this.PlateTemplate;
        }
    }

    public class FuzzySearch
    {
        /// <summary>
        /// Создать генератор.
        /// </summary>
        /// <param name="plate">градз</param>
        /// <returns>список сущностей для расчётов</returns>
        public static List<object> CreatePlateTemplates(string plate)
        {
            // For "ABC" this gives "_ABC", "_BC", "A_C", "AB_", "ABC_": one extra character at
            // either end or one wrong character, n+2 templates. No insert goes between characters.
            // An empty plate yields "_" twice.
            List<object> entities = new List<object>();
            //вставка в начало строки
            entities.Add(new FuzzyEntity(plate, 0, EOperation.enInsert));
            //заменяем последовательно каждый символ в строке
            for (int i = 0; i < plate.Length; ++i)
            {
                entities.Add(new FuzzyEntity(plate, i));
            }
            //вставка в конец строки
            entities.Add(new FuzzyEntity(plate, plate.Length, EOperation.enInsert));

            return entities;
        }

        /// <summary>
        /// Перевести коллекцию сущностей к виду, пригодному для запроса.
        /// </summary>
        public static void Transform(ref List<object> entities)
        {
            // A second edit is placed only at or after the first one's Position, so each pair of
            // edits comes out in one order only. For example, "_ABC" expands to "__ABC", "__BC",
            // "_A_C", "_AB_", "_ABC_".
            List<object> resultList = new List<object>();
            foreach (var tmp in entities)
            {
                FuzzyEntity f = tmp as FuzzyEntity;
                // Items that are not FuzzyEntity are dropped from the result.
                if (f != null)
                {
                    int count = f.PlateTemplate.Length;
                    string qPlate = f.PlateTemplate;
                    //заменяем последовательно каждый символ в строке со следующей позиции
                    if (f.Position < count && f.Operation == EOperation.enInsert)
                    {
                        // When Position equals the length, this insert is skipped because the end
                        // insert below produces the same template.
                        resultList.Add(new FuzzyEntity(qPlate, f.Position, EOperation.enInsert));
                    }
                    for (int i = f.Position; i < f.PlateTemplate.Length; ++i)
                    {
                        resultList.Add(new FuzzyEntity(f.PlateTemplate, i));
                    }
                    //вставка в конец строки
                    resultList.Add(new FuzzyEntity(f.PlateTemplate, f.PlateTemplate.Length, EOperation.enInsert));
                }
            }
            // The caller's variable gets a new list, so other references to the old list still
            // hold the first-round entities.
            entities = resultList;
        }
    } //FuzzySearch
} //CSharpMisc.Misc
