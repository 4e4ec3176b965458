/*
 * Builds an .xlsx file in memory from a list of objects by reflection: one worksheet, a bold grey
 * header row, then one row per item with one column per chosen public property. Columns come from
 * an explicit mapping or from all public instance properties with DisplayAttribute headers.
 * Numbers are written as numbers, everything else as text, and the bytes return with a timestamped
 * file name.
 */
using Application.DTOs.Panel.VairableDefinitions;
using Application.Enums.Panel;
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Infrastructure.ExcelBuilder
{
    public class ConvertDTOModelToExcel : Application.Contracts.Infrastructure.Shared.IConvertDTOModelToExcel, Application.Contracts.Common.IScoped
    {
        /// <summary>
        /// headerMapping entries are (property name, header text); their order sets column order,
        /// and names matching no public property of T are skipped without error, so a mapping with
        /// no matches yields a sheet with no columns.
        /// </summary>
        public ExcelExportResultDTOModel GenerateExcel<T>(
            LanguageDirection dir, List<T> data,
            List<(string, string)> headerMapping = null)
        {
            // The stream is declared outside the workbook's using block so ToArray can still read
            // its bytes after the workbook is disposed.
            using var stream = new MemoryStream();
            string fileName;
            using (var excelWorkbook = new XLWorkbook())
            {
                var sheet = excelWorkbook.Worksheets.Add(typeof(T).Name);
                sheet.RightToLeft = dir == LanguageDirection.Rtl;

                var propMap = typeof(T)
                    .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .ToDictionary(p => p.Name, p => p);

                var properties = new List<PropertyInfo>();
                var headers = new List<string>();

                if (headerMapping != null && headerMapping.Any())
                {
                    foreach (var (propName, displayName) in headerMapping)
                    {
                        if (propMap.ContainsKey(propName))
                        {
                            properties.Add(propMap[propName]);
                            headers.Add(displayName);
                        }
                    }
                }
                else
                {
                    properties = propMap.Values.ToList();
                    foreach (var prop in properties)
                    {
                        headers.Add(GetHeaderName(prop));
                    }
                }

                for (int i = 0; i < properties.Count; i++)
                {
                    sheet.Cell(1, i + 1).Value = headers[i];
                }

                var headerRow = sheet.Row(1);
                headerRow.Style.Font.Bold = true;
                headerRow.Style.Fill.BackgroundColor = XLColor.LightGray;
                headerRow.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;

                // Row 1 holds headers, so data starts at row 2; ClosedXML rows and columns are
                // 1-based, hence colIndex + 1.
                int rowIndex = 2;
                foreach (var item in data)
                {
                    for (int colIndex = 0; colIndex < properties.Count; colIndex++)
                    {
                        var value = properties[colIndex].GetValue(item);
                        var cell = sheet.Cell(rowIndex, colIndex + 1);

                        if (value == null)
                        {
                            // Null values become empty cells, whatever the property type.
                            cell.Value = "";
                        }
                        else if (IsNumericType(properties[colIndex].PropertyType))
                        {
                            // Numeric values, nullable ones included, are stored as double so
                            // Excel treats them as numbers; a decimal 12.50 becomes 12.5.
                            cell.Value = Convert.ToDouble(value);
                        }
                        else
                        {
                            cell.Value = value.ToString();
                        }
                    }
                    rowIndex++;
                }

                sheet.Columns().AdjustToContents();

                excelWorkbook.SaveAs(stream);
                // Gives for example OrderDTO_yyyyMMdd_HHmmss.xlsx, filled with the current local
                // time.
                fileName = $"{typeof(T).Name}_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx";
            }

            return new ExcelExportResultDTOModel()
            {
                FileContent = stream.ToArray(),
                FileName = fileName
            };
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; first so int? counts like int; only the seven listed types are
        /// numeric, so uint or ulong fall back to text.
        /// </summary>
        private bool IsNumericType(Type type)
        {
            var underlyingType = Nullable.GetUnderlyingType(type) ?? type;

            return underlyingType == typeof(int)
                   || underlyingType == typeof(long)
                   || underlyingType == typeof(short)
                   || underlyingType == typeof(byte)
                   || underlyingType == typeof(decimal)
                   || underlyingType == typeof(double)
                   || underlyingType == typeof(float);
        }

        /// <summary>
        /// Uses DisplayAttribute.Name when set, looked up in its ResourceType if one is given and
        /// falling back to the property name when the resource lacks that key; without a Name the
        /// property name is the header.
        /// </summary>
        private string GetHeaderName(PropertyInfo prop)
        {
            var displayAttr = prop.GetCustomAttribute<DisplayAttribute>();

            if (displayAttr != null && !string.IsNullOrEmpty(displayAttr.Name))
            {
                if (displayAttr.ResourceType != null)
                {
                    return new System.Resources.ResourceManager(displayAttr.ResourceType)
                        .GetString(displayAttr.Name) ?? prop.Name;
                }
                return displayAttr.Name;
            }

            return prop.Name;
        }
    }
}
