/*
 * Checks that ConvertDTOModelToExcel turns a list into an .xlsx sheet. Headers come from Display
 * attributes or from the property name. Numbers become numeric cells and null becomes an empty
 * cell. Rtl gives a right-to-left sheet, and an optional header mapping chooses and orders the
 * columns. Read reopens the produced bytes with ClosedXML, so the asserts see the saved workbook.
 */
using System.ComponentModel.DataAnnotations;
using Application.Enums.Panel;
using Application.Resources.Panel;
using ClosedXML.Excel;
using Infrastructure.ExcelBuilder;
using Xunit;

namespace Tests;

public class ExcelExportTests
{
    public class ExportRow
    {
        /// <summary>
        /// With ResourceType set, the header is the resource SharedResources.Active rather than the
        /// literal "Active".
        /// </summary>
        [Display(Name = "Active", ResourceType = typeof(SharedResources))]
        public string Status { get; set; }
        [Display(Name = "Flight")]
        public string FlightNumber { get; set; }
        /// <summary>
        /// Has no Display attribute, so its header falls back to "Price".
        /// </summary>
        public decimal? Price { get; set; }
    }

    private static readonly List<ExportRow> Rows = new()
    {
        new ExportRow { Status = "on", FlightNumber = "IR 452", Price = 1250.5m },
        new ExportRow { Status = "off", FlightNumber = "W5 110", Price = null }
    };

    private static IXLWorksheet Read(byte[] content) => new XLWorkbook(new MemoryStream(content)).Worksheet(1);

    [Fact]
    public void List_becomes_a_sheet_with_display_headers_and_numbers()
    {
        var result = new ConvertDTOModelToExcel().GenerateExcel(LanguageDirection.Rtl, Rows);
        var sheet = Read(result.FileContent);

        Assert.EndsWith(".xlsx", result.FileName);
        Assert.True(sheet.RightToLeft);
        Assert.Equal(SharedResources.Active, sheet.Cell(1, 1).GetString());
        Assert.Equal("Flight", sheet.Cell(1, 2).GetString());
        Assert.Equal("Price", sheet.Cell(1, 3).GetString());
        Assert.Equal("IR 452", sheet.Cell(2, 2).GetString());
        Assert.Equal(XLDataType.Number, sheet.Cell(2, 3).DataType);
        Assert.Equal(1250.5, sheet.Cell(2, 3).GetDouble());
        // The null Price in row 3 leaves that cell empty.
        Assert.Equal("", sheet.Cell(3, 3).GetString());
    }

    [Fact]
    public void Header_mapping_picks_and_orders_the_columns_left_to_right()
    {
        // Pairs are (property, header). "Missing" matches no property and is dropped. The rest
        // fill columns in mapping order, so "Fare" comes first and the third header stays empty.
        var mapping = new List<(string, string)> { ("Price", "Fare"), ("Missing", "Dropped"), ("FlightNumber", "No.") };

        var sheet = Read(new ConvertDTOModelToExcel().GenerateExcel(LanguageDirection.Ltr, Rows, mapping).FileContent);

        Assert.False(sheet.RightToLeft);
        Assert.Equal(new[] { "Fare", "No.", "" }, new[] { sheet.Cell(1, 1).GetString(), sheet.Cell(1, 2).GetString(), sheet.Cell(1, 3).GetString() });
        Assert.Equal("W5 110", sheet.Cell(3, 2).GetString());
    }
}
