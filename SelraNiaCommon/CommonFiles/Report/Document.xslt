<?xml version="1.0" encoding="utf-8"?>
<!-- Report layout Document (ReportDocument): one table per item, a row per report field (Head, then the Cell);
     a cell of several values holds a table (Depth 2) of them. Parameters from ReportBase.GetXsltArguments. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="intro"/>
  <xsl:param name="dir" select="'ltr'"/>
  <xsl:param name="name"/>
  <xsl:param name="description"/>
  <xsl:param name="title"/>
  <xsl:template match="/Report">
    <html dir="{$dir}">
      <head><title><xsl:value-of select="$name"/></title></head>
      <body>
        <xsl:comment><xsl:value-of select="$intro"/></xsl:comment>
        <h1><xsl:value-of select="$name"/></h1>
        <p><xsl:value-of select="$description"/></p>
        <p><xsl:value-of select="$title"/></p>
        <xsl:apply-templates select="Table"/>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="Table">
    <table border="1"><xsl:apply-templates select="Row"/></table>
  </xsl:template>
  <xsl:template match="Row">
    <tr><xsl:apply-templates select="Head | Cell"/></tr>
  </xsl:template>
  <xsl:template match="Head">
    <th><xsl:value-of select="."/></th>
  </xsl:template>
  <!-- Values are HTML text: a description's line breaks come as <br />. -->
  <xsl:template match="Cell[Table]">
    <td><xsl:apply-templates select="Table"/></td>
  </xsl:template>
  <xsl:template match="Cell[@Link and not(@LinkStyle = 'NoLink')]">
    <td><a href="{@Link}"><xsl:value-of select="." disable-output-escaping="yes"/></a></td>
  </xsl:template>
  <xsl:template match="Cell">
    <td><xsl:value-of select="." disable-output-escaping="yes"/></td>
  </xsl:template>
</xsl:stylesheet>
